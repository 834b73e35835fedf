/*
 * Scene names as string constants, so scene loading refers to one place. For some entries the
 * value differs from the constant name, for example HangarScene, Tutorial and TestVFXScene, so
 * search by value when tracing a scene.
 */
namespace Talvitec.Jas.Client.SceneManagement
{
    public static class SceneIds
    {
        public const string Lobby = "LobbyScene";
        public const string Tutorial = "BastionTutorial";
        public const string StartScene = "StartScene";
        public const string EmptyScene = "EmptyScene";
        public const string MainScreenScene = "MainScreenScene";
        public const string TestVFXScene = "VFX_empty_scene";
        public const string HangarScene = "EmpyrealHangar";
        public const string ShopScene = "ShopScene";
        public const string BastionTerminal = "BastionTerminal";
        public const string Suburb = "Suburb";
        public const string BastionTerminal_TDM = "BastionTerminal_TDM";
    }
}
