// Namespaces that the game's files import with a using line but take no type from. Declaring
// them is all those using lines need.

namespace CoinRush.Adapters { }
namespace CoinRush.Audio { }
namespace CoinRush.Cameras.Settings { }
namespace CoinRush.Components.Levels { }
namespace CoinRush.Currency { }
namespace CoinRush.Inputs.Settings { }
namespace CoinRush.Widgets { }
namespace HyperCasual.Events { }
namespace HyperCasual.Gameplay { }
namespace HyperCasual.Runner { }
