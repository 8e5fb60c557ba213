/// <summary>
/// An empty class: no fields, no methods, no declared base type.
/// </summary>
public class Rev_sendMail
{
}
