/// <summary>
/// A FORMATION board view built from two team models.
/// </summary>
public class RegularBoardView : BoardView
{
	public RegularBoardView(TeamModel a_TeamModel1, TeamModel a_TeamModel2) : base(BOARD_TYPE.FORMATION, a_TeamModel1, a_TeamModel2)
	{
	}
}
