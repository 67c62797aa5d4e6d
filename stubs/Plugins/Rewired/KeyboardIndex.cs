// Stand-in for Rewired: the namespace Rewired (src/ opens it) and the KeyboardIndex type (only a field's type in src/).
namespace Rewired {
	internal static class ReInputPlaceholder {
	}
}

namespace Rewired.Utils.Platforms.Windows {
	public enum KeyboardIndex {
	}
}
