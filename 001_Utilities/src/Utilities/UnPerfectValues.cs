/*
 * Holds one static, reassignable double set to 0.99.
 */
namespace Utilities
{
  // this value is defined as not perfect, but we use.
  public class UnPerfectValues
  {
    public static double ValueForVectorCheck0_99 = 0.99;
  }
}
