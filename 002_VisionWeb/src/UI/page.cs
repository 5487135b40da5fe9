//**********************************************
//** Page base para todas las paginas web**
//**********************************************
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Prirenor.DA;
using System.Collections;
using System.Security.Cryptography;



namespace Vision.Web.UI
{
	/// <summary>
	/// Base page that gives derived pages the same list helpers as Control, all forwarded to CUtil.
	/// </summary>
	public class Page : System.Web.UI.Page
	{
		public Page()
		{
		
		}
		// Gracias a la class page puedo utilizar los metodos con el prefijo this.nombremetodo

		
		/// <summary>
		/// Carga los datos de algun campo simple en un DropdownList de 
		/// ASP.NET
		/// </summary>
        /// <param name="lst"> Control en donde se cargara la lista el dropdownlist</param>
        /// <param name="sTable">Nombre de la tabla a consultar</param> 
		/// <param name="sValueField">Campo clave</param> 
		/// <param name="sTextField">Campo a mostrar en la caja de texto</param> 
		/// <param name="sOrderBy">Campo a ordenar, si esta vacio ordena por la clave</param> 
		/// <returns>void</returns>
		/// <code>
		/// PopulateDropDown(this.ddlNombre, "clientes","cod_cliente", "nombre", "");
		/// </code>
		public void PopulateDropDown(System.Web.UI.WebControls.DropDownList lst,string sTable,string sValueField,string sTextField,string sOrderBy )
		{
			// Errors inside CUtil are swallowed, so a failed load leaves the list empty with no
			// exception.
			CUtil.PopulateDropDown( lst, sTable, sValueField, sTextField, sOrderBy );
		}
		/// <summary>
		/// Carga los datos de algun campo simple en un DropdownList de 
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
		/// <returns>void</returns>
		/// <code>
		/// PopulateDropDown(this.ddlNombre, "clientes","cod_cliente", "nombre", "",true,"XXYYY","Seleccione un nombre");
		/// </code>
		public void PopulateDropDown(System.Web.UI.WebControls.DropDownList lst,string sTable,string sValueField,string sTextField,string sOrderBy,bool bTitulo, string sTituloValue, string sTituloText )
		{
			// With bTitulo true, the title value and text form the first item, ahead of the query
			// rows.
			CUtil.PopulateDropDown( lst, sTable, sValueField, sTextField, sOrderBy,bTitulo, sTituloValue, sTituloText );
		}
		/// <summary>
		/// Carga los datos de varios campos (varias tablas) en un DropdownList de 
		/// ASP.NET
		/// </summary>
        /// <param name="lst"> Control en donde se cargara la lista el dropdownlist</param>
        /// <param name="strCmd">Comando que retorna los valores para cargar el DropDownList</param>
		/// <param name="sTable">Nombre de la tabla a consultar</param> 
		/// <param name="sValueField">Campo clave</param> 
		/// <param name="sTextField">Campo a mostrar en la caja de texto</param> 
		/// <param name="sOrderBy">Campo a ordenar, si esta vacio ordena por la clave</param> 
		/// <returns>void</returns>
		/// <code>
		/// PopulateDropDown(this.ddlNombre, "select cod_cliente, nombre from clientes", "clientes","cod_cliente", "nombre", "");
		/// </code>
		public void PopulateDropDown(System.Web.UI.WebControls.DropDownList lst, string strCmd,string sTable,string sValueField,string sTextField,string sOrderBy)
		{
			// A non-empty sOrderBy sorts the command's rows descending by that column in memory.
			CUtil.PopulateDropDown( lst, strCmd , sTable , sValueField , sTextField , sOrderBy );
		}
		/// <summary>
		/// Carga los datos de varios campos (varias tablas) en un DropdownList de 
		/// ASP.NET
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
		/// <returns>void</returns>
		/// <code>
		/// PopulateDropDown(this.ddlNombre, "select cod_cliente, nombre from clientes", "clientes","cod_cliente", "nombre", "",true,"XXYYy","Seleccione un nombre);
		/// </code>
		public void PopulateDropDown(System.Web.UI.WebControls.DropDownList lst, string strCmd,string sTable,string sValueField,string sTextField,string sOrderBy,bool bTitulo, string sTituloValue, string sTituloText)
		{
			// Title row is added first; only the rows that follow are sorted.
			CUtil.PopulateDropDown( lst, strCmd , sTable , sValueField , sTextField , sOrderBy,bTitulo, sTituloValue, sTituloText );
		}

		
		/// <summary>
		/// Crea un hash table de todos los datos digitados en la forma
		/// El tipo de los objetos incluidos es TEXT y DROPDOWN
		/// </summary>
        /// <param name="cl">ControlCollection</param>
		/// <param name="bUpperLetter">Convierte el texto en mayusculas</param>
		/// <param name="sInitStr">Todos los campos de la forma deben empezar con este string, si esta en "" no filtra ninguno</param>
		/// <returns>Hashtable</returns>
		/// <code>
		/// Hashtable ht;
		/// ht = BuildFormValues(Page.Controls, true, "LK_"); 
		/// </code>
		public System.Collections.Hashtable BuildFormValues(System.Web.UI.ControlCollection cl, bool bUpperLetter, string sInitStr)
		{
			// Keys are counters from 0 in control order; controls nested inside containers are not
			// scanned.
			return CUtil.BuildFormValues(cl,  bUpperLetter,  sInitStr);
		}

		/// <summary>
		/// Retorna la posicion de un valor en un dropdownlist
		/// </summary>
        /// <param name="lst">Control a iterar</param>
        /// <param name="sValue">Cadena a buscar en el DropDownlist</param>
		/// <returns>Int</returns>
		public static int GetListPosition(System.Web.UI.WebControls.DropDownList lst, string sValue)
		{
			// A missing value returns 0, the same as a match on the first item.
			return CUtil.GetListPosition(lst,sValue);
		}
	}


}
