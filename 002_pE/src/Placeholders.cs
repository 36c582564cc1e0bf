// Namespaces that files import and use nothing from; a namespace exists only while it holds a type.
namespace pE.Abstracts { public static class Placeholder { } }
namespace pE.DbApp.Allgemein.Fake.Repository { public static class Placeholder { } }
namespace pE.DbApp.Allgemein.Fake.ResourcesSource { public static class Placeholder { } }
namespace pE.Pocos { public static class Placeholder { } }
namespace pE.Resources { public static class Placeholder { } }
namespace pE.Services.Dynamics { public static class Placeholder { } }
namespace pE.Shared.Components { public static class Placeholder { } }
namespace pE.Shared.Css { public static class Placeholder { } }
namespace pE.Utility.LogHandlerService { public static class LogHandlerService { } }
namespace pE.DbApp.Cache { public static class Placeholder { } }
namespace pE.Services.Db { public static class Placeholder { } }
namespace pE.Services.Repository { public static class Placeholder { } }
namespace pE.Shared { public static class Placeholder { } }
namespace pE.Components { public static class Placeholder { } }
namespace pE.Techtonica { public static class Placeholder { } }
