/*
 * Declares reader-mode config: UpdateIsReader pushes state, and a default method reads the
 * ForcedReaderMode boolean.
 */
using MSAppNS.TagManager.Providers;

namespace PDFEditorApp.TagManager.Configurations;

public interface IReaderModeConfigProvider : ITagManagerBoolProvider, IChangeable
{
	void UpdateIsReader(bool isReader);

	bool TryGetForcedReaderMode(out bool forcedReaderMode)
	{
		return TryGetBool("ForcedReaderMode", out forcedReaderMode);
	}
}
