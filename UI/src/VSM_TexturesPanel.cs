/// <summary>
/// One manager choosing player or corporation league textures.
/// </summary>
public static class VSM_TexturesPanel
{	
	public enum Managers
	{
		VSM_League_TexturesPanel
	}
	
	public enum VSM_League_TexturesPanel
	{
		Players,
		Corporations
	}
}
