/*
 * Serializable enums for the LicenseType and ProductCode of a CLicense. ELicenseType uses implicit
 * values starting at zero, so Trial is 0 and a CLicense whose LicenseType was never set reads as
 * Trial.
 */
namespace PrireNor.Licensing {
    using System;
    
    
    [System.SerializableAttribute()]
    public enum ELicenseType {

        [System.Obsolete("Was used for the unlock trial that does not exist now")]
        Trial,

        Perpetual,

        Subscription,

        [System.Obsolete("Was used for the unlock trial that does not exist now")]
        NotForResale,

        [System.Obsolete("Was used for the unlock trial that does not exist now")]
        Partner,

        [System.Obsolete("Was used for the unlock trial that does not exist now")]
        Academic,

        Volume,

        Unknown,
    }
    
    /// <summary>
    /// Values are explicit and none of them is 0, so a CLicense whose ProductCode was never set
    /// holds an unnamed value.
    /// </summary>
    [System.SerializableAttribute()]
    public enum EProductCode {
        
        BCAL = 556,
        
        BMREN = 557,
        
        BCAS = 558,
        
        BSREN = 559,
        
        BCALISV = 810,
        
        BCALVOL = 1806,
        
        BREMVOL = 1807,
        
        BECAL = 656,
        
        BEMREN = 657,
        
        BECAS = 658,
        
        BESREN = 659,
        
        BECALVOL = 1808,
        
        BEREMVOL = 1809,
        
        RES = 54,
        
        RESREN = 55,
        
        PARS = 406,
        
        PARG = 560,
    }
}
