/// <summary>
/// Three wipe stages; WIPE, declared first, is the default value.
/// </summary>
public enum WipeState{
	WIPE,
	FADEOUT,
	FINISHED
}
