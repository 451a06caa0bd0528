// Namespaces that DrawerGuiPresenter.cs names in a using; it uses no type from them.
namespace AldeVan.Models.Reactive.Events { }
namespace AldeVan.Extension { }
