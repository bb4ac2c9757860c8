// Stand-in for the game services plug-in's BasicApi: the saved-game state listener, and the Multiplayer namespace the scripts import.
namespace GooglePlayGames.BasicApi
{
	public interface OnStateLoadedListener
	{
		void OnStateSaved(bool success, int slot);

		void OnStateLoaded(bool success, int slot, byte[] data);

		byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData);
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	// Nothing in it is used; an empty namespace is not visible from another assembly, so it holds this marker.
	internal static class Marker
	{
	}
}
