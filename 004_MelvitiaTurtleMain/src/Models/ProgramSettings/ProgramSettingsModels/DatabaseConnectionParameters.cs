using System;
using Melvitia.MelvitiaDatabase;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels
{
    /// <summary>Used to store advanced configuration settings for database.</summary>
    [Serializable]
    public class DatabaseConnectionParameters : SerializedValidationModelBase
    {
        /// <summary>Type of server for dabase.</summary>
        public ServerTypeEnum ServerType
        {
            get => serverType;
            set
            {
                serverType = value;
                OnPropertyChanged(nameof(ServerType));
            }
        }

        /// <summary>Name of database server.</summary>
        public String Server
        {
            get => server;
            set
            {
                server = value;
                OnPropertyChanged(nameof(Server));
            }
        }

        /// <summary>Is the authorization same as operating system.</summary>
        public Boolean OSAuth
        {
            get => osAuth;
            set
            {
                osAuth = value;
                OnPropertyChanged(nameof(OSAuth));
            }
        }

        /// <summary>Database authorization user name.</summary>
        public String User
        {
            get => user;
            set
            {
                user = value;
                OnPropertyChanged(nameof(User));
            }
        }

        /// <summary>Database authorization password.</summary>
        public String Password
        {
            get => password;
            set
            {
                password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        /// <summary>Catalog name or database name.</summary>
        public String Database
        {
            get => database;
            set
            {
                database = value;
                OnPropertyChanged(nameof(Database));
            }
        }

        ServerTypeEnum serverType;

        String server;

        Boolean osAuth;

        String user;

        String password;

        String database;

        /// <summary>Initializes a new instance of <see cref="DatabaseConnectionParameters"/>.</summary>
        public DatabaseConnectionParameters()
        {
            serverType = ServerTypeEnum.SQLServer;
            server = String.Empty;
            osAuth = false;
            user = String.Empty;
            password = String.Empty;
            database = String.Empty;
        }

        /// <summary>Clone this object.</summary>
        /// <returns>Returns the deep copy of this object.</returns>
        public override Object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>Copy values from another object to this one.</summary>
        /// <param name="aFrom">e.ng. the original of the copy.</param>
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
        /// These are the property names passed one by one to GetValidationError during Validate.
        /// </summary>
        private readonly String[] validatedProperties =
            { nameof(Server), nameof(User), nameof(Password), nameof(Database) };

        /// <summary>Returns error of the property.</summary>
        /// <param name="aPropertyName">Name of validated property.</param>
        /// <param name="aValidationType">For which is property validated.</param>
        /// <returns>Return error message of the property.</returns>
        public override String GetValidationError(String aPropertyName, Configuration.Types.ValidationType aValidationType)
        {
            return null;
        }

        /// <summary>Performs a validation of the data.</summary>
        /// <returns>Returns true if all of the data in this model is valid</returns>
        public override Boolean Validate()
        {
            // Errors from an earlier run are cleared first, so the result reflects only this pass.
            ValidationError.ErrorList.Clear();

            return Configuration.Types.ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }
    }
}
