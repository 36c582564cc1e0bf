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
