/*
 * Names one main-menu and two more-games promotion feature slots, plus None.
 */
namespace CustomPromotion
{
	public enum FeatureType
	{
		None,
		MainMenuFeature,
		MoreGamesFirstFeature,
		MoreGamesSecondFeature
	}
}
