using System;

/// <summary>
/// The ball height an animation action gives a player of one 3D model.
/// </summary>
[Serializable]
public class BallHeightForModelAction
{
	public TeamModel.PLAYER_3D_MODEL model;

	public float height;
}
