// Stand-in for Facebook.Unity.InitDelegate: the callback FB.Init calls once the SDK has started.
namespace Facebook.Unity
{
    public delegate void InitDelegate();
}
