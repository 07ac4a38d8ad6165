// Stand-in for StrangeIoC's Inject attribute (global namespace, as src/ uses it): marks a public
// settable property to be filled by the context's injector, by type or, with a name, by type and name.
using System;

[AttributeUsage(AttributeTargets.Property, Inherited = true)]
public class InjectAttribute : Attribute
{
	public object name { get; private set; }
	public InjectAttribute() {}
	public InjectAttribute(object name) { this.name = name; }
}
