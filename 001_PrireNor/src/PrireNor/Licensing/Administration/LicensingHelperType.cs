/*
 * Selects which helper the factory returns. It is distinct from the same-named enum in
 * Prirenor.Licensing.Runtime.
 */
using Prirenor.Interfaces.Licensing.Model;

namespace Prirenor.Licensing.Administration
{
    internal enum LicensingHelperType
    {
        Restricted,
        Volume
    }
}
