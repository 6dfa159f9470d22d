/// <summary>
/// Seven statistic update rules; OVERRIDE_ALWAYS is 0 and the default.
/// </summary>
public enum EStatisticsRule
{
	OVERRIDE_ALWAYS,
	INCREMENT,
	KEEP_HIGHEST,
	KEEP_LOWEST,
	MULTIPLY,
	KEEP_IF_DIRTY,
	NO_RULE
}
