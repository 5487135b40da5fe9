using System.Collections.Generic;
using System.Xml.Serialization;

namespace Melvitia.CWL
{
    /// <summary>
    /// The activation file's content: the activated subjects and the signature that ties the file
    /// to its pattern file.
    /// </summary>
    [XmlRoot("CwlData")]
    public class CwlData
    {
        #region Properties
        /// <summary>
        /// 32 hexadecimal characters, new at every save.
        /// </summary>
        public string Signature { get; set; }

        /// <summary>
        /// The activated subjects, each with its licence and activation key.
        /// </summary>
        public List<CwlSubject> Subjects { get; set; } = new List<CwlSubject>();
        #endregion
    }
}
