/// <summary>
/// Buff kinds, implicitly numbered from 0, so reordering members changes their integer values.
/// </summary>
public enum BuffType {
	net,
	food,
	xp,
	strength,
	clubStrength,
	quickcatch,
	licence,
	sonar,
	_null_,
	chum
}
