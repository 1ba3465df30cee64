/*
 * Empty internal class; it declares no fields, methods or constructors.
 */
using System.Runtime.CompilerServices;

namespace vc.cppcli.modopts.bg;

internal class IsChar16_t
{
}
