/*
 * Stores the database server type, server, authentication choice, credentials and database name
 * for the settings, raising PropertyChanged from each setter. Validate runs the listed property
 * names through ConfigurationValidation with GetValidationError, and CopyFrom takes over another
 * instance's values.
 */
using Melvitia.MelvitiaDatabase;
using Melvitia.Configuration.Types;
using System;

namespace Melvitia.Turtle.Main.Models
{
    [Serializable]
    public class DatabaseConnectionParameters : SerializedValidationModelBase
    {
        #region Properties

        private ServerTypeEnum serverType;
        public ServerTypeEnum ServerType
        {
            get { return serverType; }
            set { serverType = value; OnPropertyChanged("ServerType"); }
        }

        private string server;
        public string Server
        {
            get { return server; }
            set { server = value; OnPropertyChanged("Server"); }
        }

        private bool osAuth;
        public bool OSAuth
        {
            get { return osAuth; }
            set { osAuth = value; OnPropertyChanged("OSAuth"); }
        }

        private string user;
        public string User
        {
            get { return user; }
            set { user = value; OnPropertyChanged("User"); }
        }

        private string password;
        public string Password
        {
            get { return password; }
            set { password = value; OnPropertyChanged("Password"); }
        }

        private string database;
        public string Database
        {
            get { return database; }
            set { database = value; OnPropertyChanged("Database"); }
        }

        #endregion //Properties

        #region Fields

        /// <summary>
        /// These names are handed to ConfigurationValidation.IsValid; ServerType and OSAuth are not
        /// among them.
        /// </summary>
        private readonly string[] validatedProperties = new string[]{
            "Server",
            "User",
            "Password",
            "Database"
        };

        #endregion //Fields

        #region Constructors

        /// <summary>
        /// Defaults to the SQLServer type, with operating-system authentication off and empty
        /// strings for the text values.
        /// </summary>
        public DatabaseConnectionParameters()
        {
            serverType = ServerTypeEnum.SQLServer;
            server = string.Empty;
            osAuth = false;
            user = string.Empty;
            password = string.Empty;
            database = string.Empty;
        }

        #endregion //Constructors

        #region Methods

        /// <summary>
        /// A shallow copy; the class's own fields are an enum, a bool and strings, so no mutable
        /// value is shared through them.
        /// </summary>
        public override object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Writes the fields directly rather than through the setters, so no PropertyChanged is
        /// raised for the copied values.
        /// </summary>
        public void CopyFrom(DatabaseConnectionParameters aFrom)
        {
            serverType = aFrom.ServerType;
            server = aFrom.Server;
            osAuth = aFrom.OSAuth;
            user = aFrom.User;
            password = aFrom.Password;
            database = aFrom.Database;
        }

        /// <summary>
        /// Returns null for every property name, so validation yields no per-property message from
        /// this class.
        /// </summary>
        public override string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            string validationError = null;

            return validationError;
        }

        public override bool Validate()
        {
            // Empties earlier errors so the result reflects only this run.
            ValidationError.ErrorList.Clear();

            return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        #endregion //Methods
    }
}
