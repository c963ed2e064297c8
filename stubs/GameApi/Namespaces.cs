// Stand-in for the game's script API: namespaces the mod imports that hold nothing it uses. A
// namespace with no type is not kept in the assembly, so each holds an internal marker.
namespace Sims3.Gameplay.ActiveCareer.ActiveCareers { internal static class Marker { } }
namespace Sims3.Gameplay.Community { internal static class Marker { } }
namespace Sims3.Gameplay.Ged { internal static class Marker { } }
namespace Sims3.Gameplay.Moon { internal static class Marker { } }
namespace Sims3.Gameplay.Objects.Appliances { internal static class Marker { } }
namespace Sims3.Gameplay.Objects.CookingObjects { internal static class Marker { } }
namespace Sims3.Gameplay.Objects.Decorations { internal static class Marker { } }
namespace Sims3.Gameplay.Objects.Entertainment { internal static class Marker { } }
namespace Sims3.Gameplay.Objects.Fun { internal static class Marker { } }
namespace Sims3.Gameplay.Objects.Gardening { internal static class Marker { } }
namespace Sims3.Gameplay.Objects.Lighting { internal static class Marker { } }
namespace Sims3.Gameplay.Objects.RabbitHoles { internal static class Marker { } }
namespace Sims3.Gameplay.Objects.ScubaDiving { internal static class Marker { } }
namespace Sims3.Gameplay.Objects.Sculptures { internal static class Marker { } }
namespace Sims3.Gameplay.Objects.Stereos { internal static class Marker { } }
namespace Sims3.Gameplay.OpportunitySystem { internal static class Marker { } }
namespace Sims3.Gameplay.Positions { internal static class Marker { } }
namespace Sims3.Gameplay.Postcards { internal static class Marker { } }
namespace Sims3.Gameplay.Situations { internal static class Marker { } }
namespace Sims3.Gameplay.Social { internal static class Marker { } }
namespace Sims3.Gameplay.Sound.UI { internal static class Marker { } }
namespace Sims3.Store { internal static class Marker { } }
namespace Sims3.Store.Gallery { internal static class Marker { } }
namespace Sims3.Store.Objects { internal static class Marker { } }
