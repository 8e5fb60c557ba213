public class S_TreePanel : Panel
{
}
