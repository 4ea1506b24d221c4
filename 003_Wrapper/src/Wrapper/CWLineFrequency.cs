/*
 * Holds a raw pointer to a native line-frequency setting; the parameterless constructor leaves it
 * null.
 */
namespace Wrapper
{
  public class CWLineFrequency
  {
    private unsafe CLineFrequencySetting* m_plineFrequencySetting;

    public unsafe CWLineFrequency(CLineFrequencySetting* plineFrequencySetting)
    {
        m_plineFrequencySetting = plineFrequencySetting;
    }

    public CWLineFrequency()
    {
    }
  }
}
