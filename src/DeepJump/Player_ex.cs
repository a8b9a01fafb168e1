/*
 * Declares PlayerDel, the parameterless delegate behind Player's OnHitTile and OnDie events.
 */
namespace DeepJump {
	public delegate void PlayerDel();
}
