/// <summary>
/// Settable flag marking an entity's weapon clip as reloading.
/// </summary>
public interface IWeaponClipReloadingEntity
{
    bool isWeaponClipReloading { get; set; }
}
