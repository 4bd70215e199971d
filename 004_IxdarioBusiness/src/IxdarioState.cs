/*
 * A state with two values: None (0) or Ixdarioyzed (1).
 */
namespace Ixdario.Business
{
  public enum IxdarioState
  {
    None = 0,
    Ixdarioyzed = 1
  }
}
