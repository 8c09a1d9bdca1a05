/// <summary>
/// Twelve distinct values from 0 to 11. The last three names alias FailMsgLevel, CustomModeSucess
/// and CustomModeFail.
/// </summary>
public enum MSGSHOW
{
	Success,
	CustomModeSucess,
	FailMsgLevel,
	CustomModeFail,
	Map2Msg,
	Map3Msg,
	JihuoMsg,
	LBMsg,
	CoinsGift,
	BigGift,
	GAmax,
	KeFu,
	LevelModeGameOverFail = FailMsgLevel,
	CustomModeGameOverSucess = CustomModeSucess,
	CustomModeGameOverFail = CustomModeFail
}
