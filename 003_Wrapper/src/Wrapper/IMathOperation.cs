/*
 * Contract for a math operation that can present itself as a formula operation and produce a copy
 * of itself.
 */
namespace Wrapper
{
    public interface IMathOperation
    {
        WFormulaMathOperation AsFormula();
        IMathOperation Clone();
    }
}
