public class CakePanel : Panel
{
    public static bool IsCakeAbility = false;
}
