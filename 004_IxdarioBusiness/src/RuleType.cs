/*
 * The rule kinds 0 to 5: none, four user sets, and a category list.
 */
namespace Ixdario.Business
{
  public enum RuleType
  {
    None = 0,
    MyVidsUserSet = 1,
    MyFavoriteVidsUserSet = 2,
    MyReceivedUserSet = 3,
    MySentUserSet = 4,
    CategoryList = 5,
  }
}
