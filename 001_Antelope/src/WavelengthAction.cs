/*
 * Tells whether a wavelength is being added or modified.
 */
namespace Antelope
{
    public enum WavelengthAction
    {
        Add,
        Modify
    }
}
