#if NETSTANDARD && !NETSTANDARD2_1_OR_GREATER

namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// Specifies that null is allowed as an input even if the corresponding type disallows it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field, Inherited = false)]
    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    // ReSharper disable once InconsistentNaming
    internal sealed class AllowNullAttribute : Attribute { }

    /// <summary>
    /// Specifies that null is disallowed as an input even if the corresponding type allows it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field, Inherited = false)]
    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    // ReSharper disable once InconsistentNaming
    internal sealed class DisallowNullAttribute : Attribute { }
    /// <summary>
    /// Specifies that an output may be null even if the corresponding type disallows it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.ReturnValue, Inherited = false)]
    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    // ReSharper disable once InconsistentNaming
    internal sealed class MaybeNullAttribute : Attribute { }

    /// <summary>
    /// Specifies that an output will not be null even if the corresponding type allows it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.ReturnValue, Inherited = false)]
    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    // ReSharper disable once InconsistentNaming
    internal sealed class NotNullAttribute : Attribute { }

    /// <summary>
    /// Specifies that the method will not return if the associated <see cref="bool"/> parameter is passed the specified value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    // ReSharper disable once InconsistentNaming
    internal sealed class DoesNotReturnAttribute : Attribute { }
}
#endif
