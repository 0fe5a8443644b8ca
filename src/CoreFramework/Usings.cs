/*
 * Many game files name the framework's types (Model, NotifyViewType, UIViewController, ...) without
 * a `using CoreFramework;` line, so the namespace is imported for the whole program.
 */
global using CoreFramework;
