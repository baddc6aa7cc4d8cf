/*
 * Maps each DataTable row to a new T by matching T's public property names to column names.
 * Convert.ChangeType converts each value to the property's type, or to the underlying type of a
 * Nullable property. Any failure, such as a missing column, DBNull or a read-only property, leaves
 * that property at its default.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Elmetro.Ef.Broker.Extension
{
    [Guid("29D22F8E-E127-4AE8-91D4-AA15939926DE")]
    public static class DataTableExtension
    {
        public static List<T> ToList<T>(this DataTable dataTable) where T : class, new()
        {
            try
            {
                List<T> list = new List<T>();
                foreach (var row in dataTable.AsEnumerable())
                {
                    T obj = new T();

                    foreach (var prop in obj.GetType().GetProperties())
                    {

                        try
                        {
                            PropertyInfo propertyInfo = obj.GetType().GetProperty(prop.Name);
                            // Example: a decimal column value 3 assigned to an int? property is
                            // converted to int 3 before SetValue.
                            propertyInfo.SetValue(obj, Convert.ChangeType(row[prop.Name], Nullable.GetUnderlyingType(propertyInfo.PropertyType) ?? propertyInfo.PropertyType), null);
                        }
                        catch
                        {
                            continue;
                        }
                    }

                    list.Add(obj);
                }
                return list;
            }
            catch (Exception e)
            {
                throw e;
            }

        }
    }
}
