// Stand-in for the framework's variant build callback.
using Ace.Core.Lifetime;

namespace Ace.Variants
{
    /// <summary>
    /// Called when a build is complete, with the build's operation id and the lifetime manager it made.
    /// </summary>
    public delegate void VariantBuildCompleteDelegate(object operationId, ILifetimeManager lifetimeManager);
}
