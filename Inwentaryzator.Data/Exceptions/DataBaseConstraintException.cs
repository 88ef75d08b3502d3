/*
 * Exception whose message names the entity type given as T, via typeof(T).Name, together with the
 * constraint text passed in.
 */
using System;

namespace Inwentaryzator.Data.Exceptions
{
    public class DataBaseConstraintException<T> : Exception
    {
        public DataBaseConstraintException(string constraintMessage)
                :base($"DataBase constraint bug, table: {typeof(T).Name}, constraint = {constraintMessage}")
        {

        }
    }
}
