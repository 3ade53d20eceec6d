/// <summary>
/// Holds one PlayerST value, with a getter, a setter and an equality test. It starts at ST_NUTRAL,
/// which is also the enum's zero value and therefore the field's default.
/// </summary>
public class PlayerState
{
	public enum PlayerST : byte
	{
		ST_NUTRAL,
		ST_SHADOW,
		ST_WALK,
		ST_JUMP_GAIN,
		ST_JUMP_FALL,
		ST_FALL,
		ST_PALASOL,
		ST_SUMMON_BAT,
		ST_SUMMON_WOLF,
		ST_ATTACK,
		ST_SUCK,
		ST_DEAD,
		ST_GRAVE,
		ST_FEED,
		ST_MIST,
		ST_GBAT,
		ST_STUN,
		ST_STAGE_CLEAR
	}

	private PlayerST _state;

	private void Awake()
	{
		_state = PlayerST.ST_NUTRAL;
	}

	public PlayerST getState()
	{
		return _state;
	}

	public void setState(PlayerST z_st)
	{
		_state = z_st;
	}

	public bool isState(PlayerST z_st)
	{
		if (z_st == _state)
		{
			return true;
		}
		return false;
	}
}
