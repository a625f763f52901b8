// Namespaces that files import but that hold no type of their own.
namespace EventHelper
{
}

namespace Quaterex.ProjectM.Core.Log
{
}

namespace Quaterex.ProjectM.Core.UI
{
}

namespace Quaterex.ProjectM.Resource
{
}

namespace Quaterex.ProjectM.Utility
{
}

namespace Quaterex.Common.Debug
{
}

namespace UIEvent
{
}

namespace Quaterex.Serialization
{
}

namespace Quaterex.ProjectM.Logic
{
}

namespace Quaterex.ProjectM.UI
{
}
