/*
 * Three raw request kinds numbered 1 to 3; the value 0 has no name.
 */
namespace Ixdario.Business
{
  public enum RawVerb
  {
    Data = 1,
    Preview = 2,
    Flat = Preview,
    Original = Data,
    ObjectData = 3,
  }
}
