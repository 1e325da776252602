// Namespaces that first-commit files import but that hold no type the code uses.
namespace General.Common.Weapon.Enums { }
namespace General.AnalyticsEvents.Constants { }
namespace General.AutoConnector.Enums { }
namespace General.Constants { }
namespace Engine.SignalBus.Structure { }
namespace Engine.ExtensionMethods { }
namespace Engine.Extensions.EntityFactory.Extensions { }
namespace GameCore.UI.Elements.MatchStarter.Interfaces { }
namespace GameCore.CDB.Enums { }
namespace GameCore.Game.UI.Systems.Buttons { }
