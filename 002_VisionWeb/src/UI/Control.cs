//**********************************************
//** control base para todos los user controls**
//**********************************************
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Prirenor.DA;
using System.Collections;
using System.Security.Cryptography;
using System.Runtime.InteropServices;


namespace Vision.Web.UI
{
	/// <summary>
	/// Hidden from COM so that COM registration of this assembly does not expose this Web Forms
	/// base control.
	/// </summary>
	[ComVisible(false)]
	public class Control : System.Web.UI.UserControl
	{
		public Control()
		{

		}

		/// <summary>
		/// Carga los datos de alguna tabla (un solo campo) en un dropdown de 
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
		public void PopulateDropDown(System.Web.UI.WebControls.DropDownList lst, string sTable, string sValueField, string sTextField, string sOrderBy)
		{
			// Forwards to CUtil, which swallows query and binding errors, so a failure leaves the
			// list unbound with no exception.
			CUtil.PopulateDropDown(lst, sTable, sValueField, sTextField, sOrderBy);
		}
		/// <summary>
		/// Carga los datos de alguna tabla (un solo campo) en un dropdown de 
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
		public void PopulateDropDown(System.Web.UI.WebControls.DropDownList lst, string sTable, string sValueField, string sTextField, string sOrderBy, bool bTitulo, string sTituloValue, string sTituloText)
		{
			// With bTitulo set, the title row comes first and query rows follow in query order.
			CUtil.PopulateDropDown(lst, sTable, sValueField, sTextField, sOrderBy, bTitulo, sTituloValue, sTituloText);
		}
		/// <summary>
		/// Carga los datos de alguna tabla (un solo campo) en un DropdownList de 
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
		public void PopulateDropDown(System.Web.UI.WebControls.DropDownList lst, string strCmd, string sTable, string sValueField, string sTextField, string sOrderBy)
		{
			// When sOrderBy is given, rows are sorted by that column descending in memory rather
			// than in the SQL command.
			CUtil.PopulateDropDown(lst, strCmd, sTable, sValueField, sTextField, sOrderBy);
		}
		/// <summary>
		/// Carga los datos de alguna tabla (un solo campo) en un DropdownList de 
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
		public void PopulateDropDown(System.Web.UI.WebControls.DropDownList lst, string strCmd, string sTable, string sValueField, string sTextField, string sOrderBy, bool bTitulo, string sTituloValue, string sTituloText)
		{
			// Title row stays first; only the query rows are sorted descending by sOrderBy.
			CUtil.PopulateDropDown(lst, strCmd, sTable, sValueField, sTextField, sOrderBy, bTitulo, sTituloValue, sTituloText);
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
			// Keys are sequential ints from 0 in control order, not control IDs, and only
			// top-level controls in cl are visited.
			return CUtil.BuildFormValues(cl, bUpperLetter, sInitStr);
		}

		/// <summary>
		/// Retorna la posicion de un valor en un dropdownlist
		/// </summary>
		/// <param name="lst">Control a iterar</param>
		/// <param name="sValue">Cadena a buscar en el DropDownlist</param>
		/// <returns>Int</returns>
		public static int GetListPosition(System.Web.UI.WebControls.DropDownList lst, string sValue)
		{
			// Returns 0 both for the first item and for a value not found, so the two cannot be
			// told apart.
			return CUtil.GetListPosition(lst, sValue);
		}
	}
}
