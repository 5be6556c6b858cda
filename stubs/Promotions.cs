// Stand-in for the Ketchapp and Telbetor cross-promotion SDKs: no promotion is ever shown.
public static class KetchappPromo
{
    public static void RequestKetchappPromo() { }
}

public static class TelbetorPromo
{
    public static void LockTelbetorPromo() { }
    public static bool IsTelbetorPromoShowing() { return false; }
}
