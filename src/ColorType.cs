/// <summary>
/// Item colours: RED to ORANGE index each item's sprites from 0; Rnd asks for a random colour.
/// </summary>
public enum ColorType
{
    None = 0,
    RED,
    YELLOW,
    GREEN,
    BLUE,
    PURPLE,
    ORANGE,
    Rnd
}
