using System;
using System.Configuration;
using System.Collections;
using System.Data;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Prirenor.DA;
using Prirenor.DA.Defs;
using PrireNor.Commons;

namespace Vision.Web.UI
{
    public class CUtil
    {
        /// <summary>
        /// Static fields are shared across all requests and reassigned on every call without
        /// locking.
        /// </summary>
        static string m_sConnectionInfo;
        static CConfiguration m_oDatabaseConfiguration;
        static IDataProvider m_oDB;

        /// <summary>
        /// Lee el archivo cfg y construye un objeto para definir la conexion a base de datos
        /// </summary>
        /// <returns>Objeto CConfiguration</returns>
        private static CConfiguration DatabaseConfiguration
        {
            get
            {
                // The decrypted password is appended directly, so the "dsn" setting must end with
                // its own separator before "Pwd=".
                string sConnectionInfo = ConfigurationManager.AppSettings["dsn"];
                Cryptography crypto = new Cryptography();


                //Es necesario encriptar la clave de la base de datos
                //en el cfg
                //Para encriptar hay que utilizar la instancia de mscorcfg.exe utilizada
                //por visionsimple, normalmente la ultima instancia (2 net) y ejecutar
                //el comando esc.exe con el siguiente formato:
                //esc "clave encriptamiento" "clave base de datos"
                //Esc retorna la clave a encriptar entre comillas, solo se debe copiar
                //esa cadena dentro y encerrada entre las comillas despues de Pwd del cfg

                sConnectionInfo = sConnectionInfo + "Pwd=" + crypto.DecryptData(CryptKeyDef.CryptKey.ToString(), ConfigurationManager.AppSettings["EncrypthPwd"].ToString());
                m_sConnectionInfo = sConnectionInfo;

                // Always SQL Server, and the configuration is rebuilt and the password decrypted
                // on every access.
                CConfiguration oConfiguration = new CConfiguration(EProviderType.SqlServer, sConnectionInfo);
                m_oDatabaseConfiguration = oConfiguration;
                return oConfiguration;
            }
        }

        /// <summary>
        /// Genera un hash table de todos los controles encontrados en la forma cuyo
        /// id empieza por un patron en especifico
        /// </summary>
        /// <param name="cl">Collection de controles de la forma, utilizar Page.Controles en asp.net</param>
        /// <param name="bUpperLetter">Indica si el texto se pasa a mayusculas o no</param>
        /// <param name="sIdentStr">Comienzo de los IDs del control a buscar en la pagina</param>
        /// <returns>Hashtable</returns>
        public static Hashtable BuildFormValues(System.Web.UI.ControlCollection cl, bool bUpperLetter, string sIdentStr)
        {
            Hashtable h = new Hashtable();
            int i = 0;

            foreach (System.Web.UI.Control c in cl)
            {
                // Matches on the exact runtime type name, so subclasses of TextBox or DropDownList
                // are skipped.
                if (c.GetType().Name.ToString() == "TextBox")
                {

                    // A control without an ID makes StartsWith throw; an empty sIdentStr matches
                    // every ID.
                    if (c.ID.StartsWith(sIdentStr))
                    {
                        TextBox t = (TextBox)c;
                        if (bUpperLetter)
                        {
                            h.Add(i, t.Text.ToUpper());
                        }
                        else
                        {
                            h.Add(i, t.Text);
                        }
                        i++;

                    }

                }
                if (c.GetType().Name.ToString() == "DropDownList")
                {
                    if (c.ID.StartsWith(sIdentStr))
                    {
                        DropDownList d = (DropDownList)c;
                        if (bUpperLetter)
                        {
                            // An empty string is stored when no item is selected.
                            h.Add(i, d.SelectedValue.ToUpper());
                        }
                        else
                        {
                            h.Add(i, d.SelectedValue);
                        }
                        i++;
                    }
                }
            }
            return h;
        }

        /// <summary>
        /// Carga los datos de un campo simple de alguna tabla en una lista de 
        /// ASP.NET
        /// </summary>
        /// <param name="lst"> Control en donde se cargara la lista el dropdownlist</param>
        /// <param name="sTable">Nombre de la tabla a consultar</param> 
        /// <param name="sValueField">Campo clave</param> 
        /// <param name="sTextField">Campo a mostrar en la caja de texto</param> 
        /// <param name="sOrderBy">Campo a ordenar, si esta vacio ordena por la clave</param> 
        /// <code>
        /// PopulateDropDown(this.ddlNombre, "clientes","cod_cliente", "nombre", "");
        /// </code>
        public static void PopulateDropDown(
                    System.Web.UI.WebControls.DropDownList lst,
                    string sTable,
                    string sValueField,
                    string sTextField,
                    string sOrderBy
            )
        {
            DataSet ds;

            m_oDB = CDataServiceFactory.getDatabaseFactory().createDataProvider(DatabaseConfiguration);
            // Identifiers are concatenated into the SQL text as given, so they must come from
            // code, never from user input.
            string sq = "SELECT " + sValueField + ", " + sTextField + " FROM " + sTable + " ";
            // A null sOrderBy passes this check and appends "ORDER BY " with nothing after it.
            if (sOrderBy != "") sq = sq + "ORDER BY " + sOrderBy;

            try
            {
                ds = m_oDB.RunQuery(sq, sTable, true);
                lst.DataSource = ds;
                lst.DataTextField = sTextField;
                lst.DataValueField = sValueField;
                lst.DataBind();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Carga los datos de un campo simple de alguna tabla en una lista de 
        /// ASP.NET
        /// </summary>
        /// <param name="lst"> Control en donde se cargara la lista el dropdownlist</param>
        /// <param name="sTable">Nombre de la tabla a consultar</param> 
        /// <param name="sValueField">Campo clave</param> 
        /// <param name="sTextField">Campo a mostrar en la caja de texto</param> 
        /// <param name="sOrderBy">Campo a ordenar, si esta vacio ordena por la clave</param>
        /// <param name="bTitulo">Agrega un registro(titulo del combo) a la lista</param> 
        /// <param name="sTituloValue">Titulo del dropdownlist Values</param> 
        /// <param name="sTituloText">Titulo del dropdownlist Text</param> 
        /// <code>
        /// PopulateDropDown(this.ddlNombre, "clientes","cod_cliente", "nombre", "",true,"XXYYy","Seleccione un nombre);
        /// </code>
        public static void PopulateDropDown(
                    System.Web.UI.WebControls.DropDownList lst,
                    string sTable,
                    string sValueField,
                    string sTextField,
                    string sOrderBy,
                    bool bTitulo,
                    string sTituloValue,
                    string sTituloText
            )
        {
            DataRow drow;
            DataTable dt;
            DataSet ds;


            m_oDB = CDataServiceFactory.getDatabaseFactory().createDataProvider(DatabaseConfiguration);
            string sq = "SELECT " + sValueField + ", " + sTextField + " FROM " + sTable + " ";
            if (sOrderBy != "") sq = sq + "ORDER BY " + sOrderBy;

            try
            {
                if (bTitulo)
                {
                    dt = new DataTable();
                    // The title row is typed as strings, so every query value is converted with
                    // ToString to match.
                    dt.Columns.Add(new DataColumn(sValueField, typeof(string)));
                    dt.Columns.Add(new DataColumn(sTextField, typeof(string)));
                    drow = dt.NewRow();
                    drow[0] = sTituloValue;
                    drow[1] = sTituloText;
                    dt.Rows.Add(drow);

                    ds = m_oDB.RunQuery(sq, sTable, true);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow r in ds.Tables[0].Rows)
                        {
                            drow = dt.NewRow();
                            // Copied by position: the first two result columns must be the value
                            // and text, in that order.
                            drow[0] = r[0].ToString();
                            drow[1] = r[1].ToString();
                            dt.Rows.Add(drow);
                        }
                    }

                    lst.DataSource = dt;
                    lst.DataTextField = sTextField;
                    lst.DataValueField = sValueField;
                }
                else
                {
                    ds = m_oDB.RunQuery(sq, sTable, true);
                    lst.DataSource = ds;
                    lst.DataTextField = sTextField;
                    lst.DataValueField = sValueField;
                }
                lst.DataBind();


            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Carga los datos de una o mas tablas en una lista de 
        /// ASP.NET
        /// </summary>
        /// <param name="lst"> Control en donde se cargara la lista el dropdownlist</param>
        /// <param name="strCmd">Comando que retorna los valores para cargar la lista</param>
        /// <param name="sTable">Nombre de la tabla a consultar</param> 
        /// <param name="sValueField">Campo clave</param> 
        /// <param name="sTextField">Campo a mostrar en la caja de texto</param> 
        /// <param name="sOrderBy">Campo a ordenar, si esta vacio ordena por la clave</param> 
        /// <code>
        /// PopulateDropDown(this.ddlNombre, "select cod_cliente, nombre from clientes", "clientes","cod_cliente", "nombre", "");
        /// </code>
        public static void PopulateDropDown(
                                        System.Web.UI.WebControls.DropDownList lst,
                                        string strCmd,
                                        string sTable,
                                        string sValueField,
                                        string sTextField,
                                        string sOrderBy
            )
        {

            DataSet ds;
            DataView dv;

            m_oDB = CDataServiceFactory.getDatabaseFactory().createDataProvider(DatabaseConfiguration);
            try
            {
                ds = m_oDB.RunQuery(strCmd, sTable, true);

                dv = ds.Tables[0].DefaultView;
                // Sort applies to the DataView only, and is always descending by the given column.
                if (sOrderBy != "") dv.Sort = sOrderBy + " DESC";

                lst.DataSource = dv;
                lst.DataTextField = sTextField;
                lst.DataValueField = sValueField;
                lst.DataBind();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Carga los datos de una consulta en un row de una tabla virtual y 
        /// la carga en un DropdownList de ASP.NET
        /// </summary>
        /// <param name="lst"> Control en donde se cargara la lista el dropdownlist</param>
        /// <param name="strCmd">Comando que retorna los valores para cargar el DropDownList</param>
        /// <param name="sTable">Nombre de la tabla a consultar</param> 
        /// <param name="sValueField">Campo clave</param> 
        /// <param name="sTextField">Campo a mostrar en la caja de texto</param> 
        /// <param name="sOrderBy">Campo a ordenar, si esta vacio ordena por la clave</param>
        /// <param name="bTitulo">Agrega un registro(titulo del combo) a la lista</param> 
        /// <param name="sTituloValue">Titulo del dropdownlist Values</param> 
        /// <param name="sTituloText">Titulo del dropdownlist Text</param> 
        /// <code>
        /// PopulateDropDown(this.ddlNombre, "select cod_cliente, nombre from clientes", "clientes","cod_cliente", "nombre", "",true,"XXYYy","Seleccione un nombre");
        /// </code>

        public static void PopulateDropDown(
                                        System.Web.UI.WebControls.DropDownList lst,
                                        string strCmd,
                                        string sTable,
                                        string sValueField,
                                        string sTextField,
                                        string sOrderBy,
                                        bool bTitulo,
                                        string sTituloValue,
                                        string sTituloText

            )
        {

            DataSet ds;
            DataView dv;
            DataTable dt;
            DataRow drow;

            m_oDB = CDataServiceFactory.getDatabaseFactory().createDataProvider(DatabaseConfiguration);

            try
            {
                if (bTitulo)
                {

                    dt = new DataTable();
                    dt.Columns.Add(new DataColumn(sValueField, typeof(string)));
                    dt.Columns.Add(new DataColumn(sTextField, typeof(string)));
                    drow = dt.NewRow();
                    drow[0] = sTituloValue;
                    drow[1] = sTituloText;
                    dt.Rows.Add(drow);

                    ds = m_oDB.RunQuery(strCmd, sTable, true);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        dv = ds.Tables[0].DefaultView;
                        // Sorted before copying so the rows after the title follow the descending
                        // view order.
                        if (sOrderBy != "") dv.Sort = sOrderBy + " DESC";

                        foreach (DataRowView r in dv)
                        {
                            drow = dt.NewRow();
                            // Read by column name, so the command's result must contain columns
                            // named sValueField and sTextField.
                            drow[0] = r[sValueField].ToString();
                            drow[1] = r[sTextField].ToString();

                            dt.Rows.Add(drow);
                        }
                    }

                    lst.DataSource = dt;
                    lst.DataTextField = sTextField;
                    lst.DataValueField = sValueField;
                }
                else
                {
                    ds = m_oDB.RunQuery(strCmd, sTable, true);

                    dv = ds.Tables[0].DefaultView;
                    if (sOrderBy != "") dv.Sort = sOrderBy + " DESC";

                    lst.DataSource = dv;
                    lst.DataTextField = sTextField;
                    lst.DataValueField = sValueField;
                }
                lst.DataBind();
            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// Retorna la posicion de un valor en un ListBox
        /// </summary>
        /// <param name="lst">ListBox a buscar</param>
        /// <param name="sValue">Cadena Valor del ListBox</param>
        /// <returns>int</returns>
        public static int GetListPosition(System.Web.UI.WebControls.DropDownList lst, string sValue)
        {
            try
            {
                int inTop = 0;

                foreach (ListItem l in lst.Items)
                {
                    if (l.Value.ToString() == sValue)
                    {
                        break;
                    }
                    else
                    {
                        inTop = inTop + 1;
                    }
                }
                // When no item matches, inTop equals Items.Count and is mapped to 0.
                if (inTop > lst.Items.Count - 1)
                {
                    return 0;
                }
                else
                {
                    return inTop;
                }
            }
            catch (Exception)
            {

                return 0;
            }
        }

    }
}
