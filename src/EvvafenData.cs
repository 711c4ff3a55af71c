/*
 * Shared game data types: account kinds, GM levels and the service regions.
 */
namespace EvvafenData
{
	public enum eSocialType
	{
		FALSE = 0,
		GOOGLE = 1,
		GAMECENTER = 2,
		FACEBOOK = 3,
		EVVAFEN = 4,
		APPLE = 5,
		ZPLAY = 10,		// zplay sdk
	}

	public enum eConnectKind { ACCOUNT }

	public enum eAccountType { EVVAFEN }
}

namespace Heart
{
	public class GM
	{
		public enum GMLv { None, Master }
	}
}

namespace DataSerializer.Server
{
	public enum Server { Korea, China, Singapore, Philippines, Global }
}
