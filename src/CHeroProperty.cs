/// <summary>
/// Holds the HP and attack a hero gets at one upgrade level.
/// </summary>
public class CHeroProperty
{
	public int mID;
	public int mLevel;
	public int mHP;
	public int mAttack;
	public CHeroProperty()
	{
		
	}
}
