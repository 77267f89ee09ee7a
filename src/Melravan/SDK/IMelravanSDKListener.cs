namespace Melravan.SDK
{
    /// <summary>
    /// A module of MelravanSdkUtils: told when the SDK has finished its init and when the utils
    /// object is destroyed.
    /// </summary>
    public interface IMelravanSDKListener
    {
        void OnInit();
        void OnDestroy();
    }
}
