/*
 * Result codes for licence activation and deactivation over the internet, both for one licence key
 * and for all modules, plus the licensed subjects that TurtleSubjectEnumHelper turns into display
 * names.
 */
using Melvitia.Turtle.Main.Resources;

namespace Melvitia.Turtle.Main
{
    public enum TurtleSubjectEnum
    {
        /// <summary>
        /// The values are fixed (8 and 2) rather than positional. No member is 0, so
        /// default(TurtleSubjectEnum) is not a named member.
        /// </summary>
        VisionSwMultilogger = 8,
        VisionSwRSLogger = 2,
    }

    /// <summary>
    /// Members are numbered implicitly from 0 in declaration order, as the trailing comments
    /// record. Inserting or reordering a member shifts every later value: SuccActivated is 17 only
    /// while all seventeen members before it stay in place.
    /// </summary>
    public enum ActivateViaInternetResultEnum
    {
        /// <summary>
        /// Because it is 0, this is also the value of a default or uninitialized
        /// ActivateViaInternetResultEnum.
        /// </summary>
        ServerUnreachable,                          // 0
        BadFormatOfLicKey,                          // 1
        UnableToGenerateMachineHash,                // 2
        ErrorWithCommToLicServer,                   // 3
        UnableToParseResponse,                      // 4
        OutOfService,                               // 5
        BadRegCode_2,                              // 6
        BadRegCode_3,                              // 7
        BadRegCode_4,                              // 8
        BadRegCode_5,                              // 9
        BadRegCode_6,                              // 10
        BadRegCode_7,                              // 11
        LicKeyNotExists,                            // 12
        DeniedNoLicenceSetForSubjectAndLicKey_8,   // 13
        DeniedNoLicenceSetForSubjectAndLicKey_9,   // 14
        DeniedNoLicenceSetForSubjectAndLicKey_11,  // 15
        DeniedAllAvalLicsUsed,                      // 16
        SuccActivated,                              // 17
    }

    public enum ActivateAllViaInternetResultEnum
    {
        /// <summary>
        /// Because it is 0, a default ActivateAllViaInternetResultEnum reads as a failed load.
        /// </summary>
        FailedLoadCurrActivation,
        FailedSaveActivation,
        OutOfService,
        UnexpectedError,
        BadLicKey,
        Done,
        AllAlreadyActivated
    }

    /// <summary>
    /// Numbered implicitly from 0, as in ActivateViaInternetResultEnum. The values differ from that
    /// enum from the second member on, so the two enums cannot be cast into each other by number.
    /// </summary>
    public enum DeactivateViaInternetResultEnum
    {
        /// <summary>
        /// Because it is 0, a default DeactivateViaInternetResultEnum reads as ServerUnreachable.
        /// </summary>
        ServerUnreachable,                         // 0
        BadActivationCode,                         // 1
        UnableToParseResponse,                     // 2
        ErrorWithCommToLicServer,                  // 3
        OutOfService,                              // 4
        BadRegCode_2,                              // 5
        BadRegCode_3,                              // 6
        BadRegCode_4,                              // 7
        BadRegCode_5,                              // 8
        BadRegCode_6,                              // 9
        BadRegCode_7,                              // 10
        LicKeyNotExists,                           // 11
        DeniedNoLicenceSetForSubjectAndLicKey_8,   // 12
        DeniedNoLicenceSetForSubjectAndLicKey_9,   // 13
        DeniedNoLicenceSetForSubjectAndLicKey_11,  // 14
        DeniedNoSubjectMachineFound,               // 15  

        /// <summary>
        /// This is still 16 despite the blank line, since blank lines do not affect implicit
        /// numbering.
        /// </summary>
        SuccDeactivated                              // 16
    }

    public enum DeactivateModuleViaInternetResultEnum
    {
        /// <summary>
        /// Because it is 0, a default value of this enum, like the two enums around it, reads as a
        /// failed load.
        /// </summary>
        FailedLoadCurrActivation,
        FailedToInitLicFileBeforeDeactivation,
        OutOfService,
        UnexpectedError,
        AlreadyDeactivated,
        Done
    }

    public enum DeactivateAllViaInternetResultEnum
    {
        FailedLoadCurrActivation,
        FailedToInitLicFileBeforeDeactivation,
        OutOfService,
        NothingWasActivated,
        Done
    }
}
