/// <summary>
/// Sound ids (RefMusicList rows) for MgrMusic: 0 is the menu music, 3 the button click.
/// </summary>
public static class AudioIndex
{
	public const long GameBG = 0;
	public const long Button = 3;
}
