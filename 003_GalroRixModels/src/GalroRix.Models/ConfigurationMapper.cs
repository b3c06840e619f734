/*
 * Maps each EtaStopMap option to its display label; values outside the enum fall back to ToString,
 * so (EtaStopMap)7 yields "7".
 */
namespace GalroRix.Models;

public static class ConfigurationMapper
{
	public enum EtaStopMap { NoMap, IntegrationID, StaticStopID, NoMapWithLiveBuses };
	public static string GetEtaStopMap(EtaStopMap etaStopMap) =>
		etaStopMap switch
		{
			EtaStopMap.NoMap => "No Map",
			EtaStopMap.IntegrationID => "Stop Integration ID",
			EtaStopMap.StaticStopID => "Static Stop ID",
			EtaStopMap.NoMapWithLiveBuses => "No Map, But Display Live Bus Locations",
			_ => etaStopMap.ToString(),
		};
}
