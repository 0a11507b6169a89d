/// <summary>
/// Sound ids (RefMusicList rows): Tips8 is the death sound, 5, as GameMode_WarlockBattle plays it.
/// </summary>
public enum ConfigSoundID
{
	Tips8 = 5,
}
