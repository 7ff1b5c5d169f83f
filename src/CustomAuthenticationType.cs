/// <summary>
/// Byte codes choosing an authentication provider, with None set apart at 255.
/// </summary>
public enum CustomAuthenticationType : byte
{
    Custom = 0,
    Steam = 1,
    Facebook = 2,
    None = 255,
}
