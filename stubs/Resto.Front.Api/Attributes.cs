// Stand-in for iikoFront's plug-in API (Resto.Front.Api). Checking the licence module is iikoFront's work.
using System;

namespace Resto.Front.Api.Attributes;

[AttributeUsage(AttributeTargets.Class)]
public sealed class PluginLicenseModuleIdAttribute : Attribute
{
    public PluginLicenseModuleIdAttribute(int moduleId) => ModuleId = moduleId;

    public int ModuleId { get; }
}
