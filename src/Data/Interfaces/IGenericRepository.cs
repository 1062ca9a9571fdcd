using System.Collections.Generic;
using System.Threading.Tasks;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IGenericRepository<TEntity> where TEntity : class
    {
        /// <summary>
        /// It will get all records from database.
        /// </summary>
        /// <returns>
        /// It returns the list of object.
        /// </returns>
        Task<List<TEntity>> GetAll(string procName);

        /// <summary>
        /// It will add the entity object to database table.
        /// </summary>
        /// <param name="entity">The entity to insert.</param>
        /// <returns>It will return the added task.</returns>
        Task<TEntity> Add(TEntity entity);

        /// <summary>
        /// It will update the entity object to database table.
        /// </summary>
        /// <param name="entity">The entity to update.</param>
        /// <returns>It will return the updated task.</returns>
        Task<TEntity> Update(TEntity entity);

        /// <summary>
        /// It will delete the entity object from database table.
        /// </summary>
        /// <param name="id">The id of the entity to delete.</param>
        /// <returns>It will return the deleted task.</returns>
        Task<TEntity> Delete(int id);
    }
}
