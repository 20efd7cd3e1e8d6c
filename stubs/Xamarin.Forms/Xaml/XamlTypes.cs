// Stand-in for Xamarin.Forms XAML (not served here): the Xaml attributes and interfaces, XamlParseException and the name scope.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    [Flags]
    public enum XamlCompilationOptions
    {
        Skip = 1,
        Compile = 2
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { XamlCompilationOptions = xamlCompilationOptions; }
        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute([CallerFilePath] string filePath = "") { FilePath = filePath; }
        public string FilePath { get; }
    }

    public interface IMarkupExtension
    {
        object ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IMarkupExtension<out T> : IMarkupExtension
    {
        new T ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IProvideValueTarget
    {
        object TargetObject { get; }
        object TargetProperty { get; }
    }

    public interface IRootObjectProvider
    {
        object RootObject { get; }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message, Exception innerException = null) : base(message, innerException) { }
    }
}

namespace Xamarin.Forms.Internals
{
    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
    }

    public class NameScope : INameScope
    {
        static readonly ConditionalWeakTable<BindableObject, INameScope> scopes = new ConditionalWeakTable<BindableObject, INameScope>();
        readonly Dictionary<string, object> names = new Dictionary<string, object>();

        object INameScope.FindByName(string name) => names.TryGetValue(name, out var o) ? o : null;

        public void RegisterName(string name, object scopedElement)
        {
            if (names.ContainsKey(name))
                throw new ArgumentException($"An element with the name \"{name}\" already exists in this NameScope");
            names[name] = scopedElement;
        }

        public static INameScope GetNameScope(BindableObject bindable) => scopes.TryGetValue(bindable, out var s) ? s : null;

        public static void SetNameScope(BindableObject bindable, INameScope value)
        {
            scopes.Remove(bindable);
            if (value != null)
                scopes.Add(bindable, value);
        }
    }
}

namespace Xamarin.Forms
{
    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name)
        {
            for (Element e = element; e != null; e = e.Parent)
            {
                var scope = NameScope.GetNameScope(e);
                if (scope != null)
                    return (T)scope.FindByName(name);
            }
            // When neither this element nor any ancestor has a name scope, this stub returns
            // default(T), unlike Xamarin.Forms, which throws an InvalidOperationException because
            // the element is not in a namescope.
            return default(T);
        }
    }
}
