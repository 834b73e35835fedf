namespace Talvitec.Jas.Client.SceneManagement
{
    /// <summary>
    /// Ids of the resource contexts that ApplicationContainer registers, for the states that load
    /// assets and open screens from them.
    /// </summary>
    public static class ApplicationContext
    {
        public const string commonUiResourceContext = "commonUiResourceContext";
        public const string lobbyResourcesContext = "lobbyResourcesContext";
    }
}
