namespace DeepJump {
	/// <summary>
	/// Handler signature for Game_Controller's level-up event; the int is the new level.
	/// </summary>
	public delegate void LevelUpDel(int level);

	/// <summary>
	/// Handler signature for Game_Controller's score and coin events; the int is the new total.
	/// </summary>
	public delegate void ScoreDel(int value);
}
