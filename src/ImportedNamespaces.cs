// Namespaces that files import but that hold nothing the game uses. A `using` needs its namespace to exist.
// RBR.UI.MainMenu.CoinShop (no s) is PersonProfile.cs's spelling of RBR.UI.MainMenu.CoinsShop.

namespace Core.Source.RBR.Net.Commands._Photon { }

namespace RBR.Net.Auth { }

namespace RBR.UI.Components { }

namespace RBR.UI.ResourceManagement { }

namespace RBR.UI.Game.Effect { }

namespace RBR.UI.MainMenu.CoinShop { }
