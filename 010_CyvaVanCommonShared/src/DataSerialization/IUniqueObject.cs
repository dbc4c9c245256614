namespace CyvaVan.Common.Shared.DataSerialization
{
   /// <summary>
   /// Provides an interface to all objects which needs to have an unique identifier.
   /// </summary>
   public interface IUniqueObject
   {
      /// <summary>
      /// Gets the unique identifier.
      /// </summary>
      /// <remarks>
      /// The returned value of this method should be consistent and always return the same value for the lifetime of the object.
      /// </remarks>
      string GetUniqueIdentifier();
   }
}
