/*
 * Requires implementing types to expose a readable and writable integer Version.
 */
namespace QUATETIA.Model
{
   public interface IVersionedObject
   {
      int Version { get; set; }
   }

}
