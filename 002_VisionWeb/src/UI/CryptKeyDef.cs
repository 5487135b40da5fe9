namespace Vision.Web.UI
{
	/// <summary>
	/// Clave de seguridad para encriptamiento de la clave de la base de datos
	/// </summary>
	public class CryptKeyDef
	{
		/// <summary>
		/// Clave de seguridad para encriptamiento de la clave de la base de datos
		/// </summary>
	
		public static string CryptKey =  "CRYPT_KEY_PLACEHOLDER";
        

		/// <summary>
		/// Only the static CryptKey field is used; creating an instance has no effect.
		/// </summary>
		public CryptKeyDef()
		{
			
		}
	}
}
