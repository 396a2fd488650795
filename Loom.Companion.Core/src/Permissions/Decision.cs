/*
 * Two-valued permission verdict, Allow or Deny, with no undecided member.
 */
namespace Loom.Companion.Core.Permissions
{
    public enum Decision
    {
        Allow,
        Deny
    }
}
