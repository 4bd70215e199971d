/*
 * The rule kinds 0 to 5: none, four user sets, and a category list; Nil (-1) is no rule given.
 */
namespace Ixdario.Business
{
  public enum RuleType
  {
    Nil = -1,
    None = 0,
    Normal = None,
    MyVidsUserSet = 1,
    MyFavoriteVidsUserSet = 2,
    MyReceivedUserSet = 3,
    MySentUserSet = 4,
    CategoryList = 5,
  }
}
