// Stand-in for iikoFront's plug-in API (Resto.Front.Api): the namespace that the plug-in names.
using System;

namespace Resto.Front.Api.Attributes.JetBrains;

[AttributeUsage(AttributeTargets.All)]
public sealed class UsedImplicitlyAttribute : Attribute
{
}
