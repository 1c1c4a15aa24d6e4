// Namespaces of the framework that the game imports but takes nothing from yet.
namespace SyroLio.Utils { }
namespace SyroLio.Notification { }
namespace SyroLio.Logs { }
namespace SyroLio.Analytics { }
namespace SyroLio.Services { }
