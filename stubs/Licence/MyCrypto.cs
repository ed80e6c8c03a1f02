// Stand-in for the licence library that the processor calls. No licence can be had here, so the
// check refuses every store, module and activation code.

public enum LicType
{
    Error
}

public static class MyCrypto
{
    public static LicType Check(string storeLocation, string moduleSku, string version, string activationCode)
    {
        return LicType.Error;
    }
}
