/*
 * Event attribute enums for error severity, resource flow, gender and progression status, each
 * beginning with Undefined.
 */
namespace GameAnalyticsSDK
{
	public enum GAErrorSeverity
	{
		Undefined,
		Debug,
		Info,
		Warning,
		Error,
		Critical
	}

	public enum GAResourceFlowType
	{
		Undefined,
		Source,
		Sink
	}

	public enum GAGender
	{
		Undefined,
		male,
		female
	}

	public enum GAProgressionStatus
	{
		Undefined,
		Start,
		Complete,
		Fail
	}
}
