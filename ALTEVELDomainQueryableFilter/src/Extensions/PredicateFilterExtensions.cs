using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;

namespace ALTEVEL.Domain.QueryableFilter.Extensions
{
    public static class PredicateFilterExtensions
    {
        /// <summary>
        /// Each access runs a new reflection lookup for the single-string overload. Without the
        /// parameter-type array, GetMethod would be ambiguous because of the other overloads.
        /// </summary>
        static MethodInfo StringFilterEndsWithMethod
        {
            get
            {
                return typeof(string).GetMethod("EndsWith",
                    new[] { typeof(string) });
            }
        }

        static MethodInfo StringFilterBeginsWithMethod
        {
            get
            {
                return typeof(string).GetMethod("StartsWith",
                    new[] { typeof(string) });
            }
        }

        static MethodInfo StringFilterContainsMethod
        {
            get
            {
                return typeof(string).GetMethod("Contains",
                    new[] { typeof(string) });
            }
        }

        /// <summary>
        /// This is the empty starting point. IsSet compares against the text of this lambda, so
        /// callers must start with it for the unset checks to hold.
        /// </summary>
        public static Expression<Func<T, bool>> TruePredicate<T>()
        {
            return p => true;
        }

        /// <summary>
        ///     Converts the IdsFilter object's set value and field name to a Where clause
        ///     condition, then adds it to the runningWhereClause parameter object
        /// </summary>
        /// <typeparam name="T">The type of object being retrieved from the database</typeparam>
        /// <param name="runningWhereClause">
        ///     expression parameter object to add a
        ///     Where clause to
        /// </param>
        /// <param name="filter">
        ///     IdsFilter object containing the Ids and match types for
        ///     the fieldName parameter field
        /// </param>
        /// <param name="fieldName">The field name of the ID field to filter on</param>
        /// <returns>
        ///     The runningWhereClause parameter object with the IdsFilter condition
        ///     added
        /// </returns>
        public static Expression<Func<T, bool>> Filter<T>(this Expression<Func<T, bool>> runningWhereClause,
            IdsFilter filter, string fieldName)
        {
            if (filter == null || !filter.IsValueSet)
            {
                return runningWhereClause;
            }

            // Get the basic linq expression to get the value of the field to filter by
            ParameterExpression parameterExpression = Expression.Parameter(typeof(T));
            PropertyInfo propertyInfo = typeof(T).GetProperty(fieldName);
            MemberExpression propertyOrField = Expression.PropertyOrField(parameterExpression, fieldName);

            // If the field is a nullable type
            if (propertyInfo != null && Nullable.GetUnderlyingType(propertyInfo.PropertyType) != null)
            {
                // The nullable check needs a real property. When fieldName names a field rather
                // than a property, GetProperty returns null and the non-nullable path is used.
                return NullableIdsFilter(runningWhereClause, filter, parameterExpression, propertyOrField, fieldName);
            }

            return NonNullableIdsFilter(runningWhereClause, filter, parameterExpression, propertyOrField, fieldName);
        }

        /// <summary>
        ///     Converts the IdFilter object's set value into a Where clause, and adds it
        ///     to the runningWherClause parameter object
        /// </summary>
        /// <typeparam name="T">The type of object being retrieved from the database</typeparam>
        /// <param name="runningWhereClause">The where clause expression object we're adding to</param>
        /// <param name="filter">ID filter</param>
        /// <param name="fieldName">The field name of the ID field to filter on</param>
        public static Expression<Func<T, bool>> Filter<T>(this Expression<Func<T, bool>> runningWhereClause,
            IdFilter filter, string fieldName)
        {
            if (filter == null || !filter.IsValueSet)
            {
                return runningWhereClause;
            }

            // A single ID is wrapped in a one-entry IdsFilter, so it takes the same nullable and
            // non-nullable paths. The IdsFilter carries the single IdFilter's OR flag for joining.
            IdsFilter idsFilter = new IdsFilter(new SortOptions()) { IsOrConditional = filter.IsOrConditional };
            idsFilter.Filters.Add(filter);
            return Filter(runningWhereClause, idsFilter, fieldName);
        }

        /// <summary>
        ///     Converts the BoolFilter object's set value into a Where clause, and adds it
        ///     to the runningWherClause parameter object
        /// </summary>
        /// <typeparam name="T">The type of object being retrieved from the database</typeparam>
        /// <param name="runningWhereClause">The where clause expression object we're adding to</param>
        /// <param name="filter">Bool filter</param>
        /// <param name="fieldName">The field name of the bool field to filter on</param>
        public static Expression<Func<T, bool>> Filter<T>(this Expression<Func<T, bool>> runningWhereClause,
            BoolFilter filter, string fieldName)
        {
            if (filter == null || !filter.IsValueSet)
            {
                return runningWhereClause;
            }

            // Get the basic linq expression to get the value of the field to filter by
            ParameterExpression parameterExpression = Expression.Parameter(typeof(T));
            MemberExpression propertyOrField = Expression.PropertyOrField(parameterExpression, fieldName);
            UnaryExpression filterValue =
                Expression.Convert(Expression.Constant(filter.Value), propertyOrField.Type);
            BinaryExpression predicateWithFilterEquals = Expression.Equal(propertyOrField, filterValue);
            Expression<Func<T, bool>> newWhereClause =
                Expression.Lambda<Func<T, bool>>(predicateWithFilterEquals, parameterExpression);

            return AddConditionalToPredicate(runningWhereClause, newWhereClause, filter.IsOrConditional);
        }

        /// <summary>
        ///     Converts the BytesFilter object's set value into a Where clause, and adds it
        ///     to the runningWherClause parameter object
        /// </summary>
        /// <typeparam name="T">The type of object being retrieved from the database</typeparam>
        /// <param name="runningWhereClause">The where clause expression object we're adding to</param>
        /// <param name="filter">Byte list filter</param>
        /// <param name="fieldName">The field name of the byte field to filter on</param>
        public static Expression<Func<T, bool>> Filter<T>(this Expression<Func<T, bool>> runningWhereClause,
            BytesFilter filter, string fieldName)
        {
            if (filter == null || !filter.IsValueSet)
            {
                return runningWhereClause;
            }

            // Add the byte filters
            foreach (ByteFilter byteFilter in filter.Filters)
            {
                runningWhereClause = Filter(runningWhereClause, byteFilter, fieldName);
            }

            return runningWhereClause;
        }

        /// <summary>
        ///     Converts the ByteFilter object's set value into a Where clause, and adds it
        ///     to the runningWherClause parameter object
        /// </summary>
        /// <typeparam name="T">The type of object being retrieved from the database</typeparam>
        /// <param name="runningWhereClause">The where clause expression object we're adding to</param>
        /// <param name="filter">Byte filter</param>
        /// <param name="fieldName">The field name of the byte field to filter on</param>
        public static Expression<Func<T, bool>> Filter<T>(this Expression<Func<T, bool>> runningWhereClause,
            ByteFilter filter, string fieldName)
        {
            if (filter == null || !filter.IsValueSet)
            {
                return runningWhereClause;
            }

            // Filters without a value (byte.value == null) get the value 0; all but IsNotNull become IsNull
            if (!filter.Value.HasValue)
            {
                filter.MatchType = filter.MatchType == ByteFilter.FilterMatchType.IsNotNull
                    ? filter.MatchType : ByteFilter.FilterMatchType.IsNull;
                filter.Value = 0;
            }


            // Get the underlying field
            PropertyInfo propertyInfo = typeof(T).GetProperty(fieldName);

            // Get the basic linq expression to get the value of the field to filter by
            ParameterExpression parameterExpression = Expression.Parameter(typeof(T));
            MemberExpression propertyOrField = Expression.PropertyOrField(parameterExpression, fieldName);
            UnaryExpression filterValue =
                Expression.Convert(Expression.Constant(filter.Value.Value), propertyOrField.Type);

            bool nullableType = propertyInfo != null && Nullable.GetUnderlyingType(propertyInfo.PropertyType) != null;

            // Add the filters
            switch (filter.MatchType)
            {
                case ByteFilter.FilterMatchType.DoesNotEqual:
                    // On nullable fields, DoesNotEqual and Equals both first AND in a not-null
                    // guard. A null byte is then never counted as a match or a mismatch.
                    Expression<Func<T, bool>> guardedClause = AddNotNullToFilter(TruePredicate<T>(), filter,
                        parameterExpression, propertyOrField, nullableType);
                    BinaryExpression predicateWithFilterNotEqual = Expression.NotEqual(propertyOrField, filterValue);
                    return AddConditionalToPredicate(runningWhereClause, AddConditionalToPredicate(guardedClause,
                        Expression.Lambda<Func<T, bool>>(predicateWithFilterNotEqual, parameterExpression), false),
                        filter.IsOrConditional
                    );
                case ByteFilter.FilterMatchType.IsNull:
                    // If the value type is nullable we need to turn the IsNull filter into an
                    // equals criteria against a constant and null value
                    if (nullableType)
                    {
                        BinaryExpression predicateWithNull =
                                Expression.Equal(propertyOrField, Expression.Constant(null, propertyOrField.Type))
                            ;
                        return AddConditionalToPredicate(runningWhereClause,
                            Expression.Lambda<Func<T, bool>>(predicateWithNull, parameterExpression),
                            filter.IsOrConditional
                        );
                    }

                    // A non-nullable field can never be null, so there is nothing to add.
                    return runningWhereClause;

                case ByteFilter.FilterMatchType.IsNotNull:
                    return AddNotNullToFilter(runningWhereClause, filter, parameterExpression, propertyOrField,
                        nullableType);
                default:
                    Expression<Func<T, bool>> guardedEqualsClause = AddNotNullToFilter(TruePredicate<T>(), filter,
                        parameterExpression, propertyOrField, nullableType);
                    BinaryExpression predicateWithFilterEquals = Expression.Equal(propertyOrField, filterValue);
                    return AddConditionalToPredicate(runningWhereClause, AddConditionalToPredicate(guardedEqualsClause,
                        Expression.Lambda<Func<T, bool>>(predicateWithFilterEquals, parameterExpression), false),
                        filter.IsOrConditional
                    );
            }
        }

        #region Odd things to know

        #region AddNotNullToFilter

        private static Expression<Func<T, bool>> AddNotNullToFilter<T>(this Expression<Func<T, bool>> runningWhereClause,
            BaseFieldTypeFilter filter, ParameterExpression parameterExpression, MemberExpression propertyOrField,
            bool isNullable)
        {
            // The not-null guard is added only for nullable value-type fields and only when the
            // running clause is not treated as SQL. For non-nullable fields a not-null check would
            // be meaningless, so the clause is returned unchanged.
            if (runningWhereClause.IsSql() || !isNullable)
            {
                return runningWhereClause;
            }

            BinaryExpression predicateWithNotNull =
                Expression.NotEqual(propertyOrField, Expression.Constant(null, propertyOrField.Type));
            return AddConditionalToPredicate(runningWhereClause,
                Expression.Lambda<Func<T, bool>>(predicateWithNotNull, parameterExpression),
                filter.IsOrConditional
            );
        }

        #endregion

        #region AddNotNullToFilter

        private static Expression<Func<T, bool>> AddNotNullToFilter<T>(this Expression<Func<T, bool>> runningWhereClause,
            ParameterExpression parameterExpression, MemberExpression propertyOrField, bool isOrConditional)
        {
            if (runningWhereClause.IsSql())
            {
                return runningWhereClause;
            }

            BinaryExpression predicateWithNotNull =
                Expression.NotEqual(propertyOrField, Expression.Constant(null, propertyOrField.Type));
            return AddConditionalToPredicate(runningWhereClause,
                Expression.Lambda<Func<T, bool>>(predicateWithNotNull, parameterExpression),
                isOrConditional
            );
        }

        #endregion

        #region AddNotNullToFilter

        private static Expression<Func<T, bool>> AddNotNullToFilter<T>(this Expression<Func<T, bool>> runningWhereClause,
            BaseFieldTypeFilter filter, ParameterExpression parameterExpression, MemberExpression propertyOrField)
        {
            // Unlike the overload above, this one does not check whether the field is nullable.
            // The string and nullable ID paths rely on it, and it works there because string and
            // Nullable<T> members both accept a null constant of their own type.
            if (runningWhereClause.IsSql())
            {
                return runningWhereClause;
            }

            BinaryExpression predicateWithNotNull =
                Expression.NotEqual(propertyOrField, Expression.Constant(null, propertyOrField.Type));
            return AddConditionalToPredicate(runningWhereClause,
                Expression.Lambda<Func<T, bool>>(predicateWithNotNull, parameterExpression),
                filter.IsOrConditional
            );
        }

        #endregion

        #region AddNullToFilter

        /// <summary>
        /// This defaults to AND. The DoesNotEqual ID path passes true so that rows with no value
        /// are OR-ed in rather than excluded.
        /// </summary>
        private static Expression<Func<T, bool>> AddNullToFilter<T>(this Expression<Func<T, bool>> runningWhereClause,
            ParameterExpression parameterExpression, MemberExpression propertyOrField, bool isOrConditional = false)
        {
            if (runningWhereClause.IsSql())
            {
                return runningWhereClause;
            }

            BinaryExpression predicateWithNull =
                Expression.Equal(propertyOrField, Expression.Constant(null, propertyOrField.Type));
            return AddConditionalToPredicate(runningWhereClause,
                Expression.Lambda<Func<T, bool>>(predicateWithNull, parameterExpression),
                isOrConditional
            );
        }

        #endregion

        #region Contains

        private static Expression<Func<T, bool>> Contains<T>(this Expression<Func<T, bool>> runningWhereClause,
            IdsFilter filter, ParameterExpression parameterExpression, MemberExpression propertyOrField,
            List<long?> ids, string fieldName,
            IdFilter.FilterMatchType matchType = IdFilter.FilterMatchType.Equals)
        {
            MethodInfo containsMethod = null;
            MethodCallExpression containsExpression;
            // We can't just do ids.Contains(p.ID), because ids is a list of longs, but the Converter/called type is an int
            // We need to convert the longs to ints, then build a call to the method using the newly converted list
            List<int?> convertedIds = new List<int?>();
            // Only int? fields get a converted list. Any other nullable type uses
            // List<long?>.Contains, so the field must be long? for Expression.Call to accept the
            // argument.
            if (propertyOrField.Type == typeof(int?))
            {
                containsMethod = convertedIds.GetType().GetMethod("Contains");

                if (containsMethod == null)
                {
                    throw new Exception("Could not find ID 'Contains' method.");
                }

                // The long ids are narrowed with an unchecked cast. An id above int.MaxValue wraps
                // to a different int rather than throwing.
                convertedIds = ids.ConvertAll(id => id == null ? (int?)null : (int)id);
                containsExpression =
                    Expression.Call(Expression.Constant(convertedIds), containsMethod,
                        Expression.Property(parameterExpression, fieldName));
            }
            else
            {
                containsMethod = ids.GetType().GetMethod("Contains");

                if (containsMethod == null)
                {
                    throw new Exception("Could not find ID 'Contains' method.");
                }

                containsExpression =
                    Expression.Call(Expression.Constant(ids), containsMethod,
                        Expression.Property(parameterExpression, fieldName));
            }

            // The not-null guard is built first, and the Contains test is then joined with AND.
            // This is why List<int?>.Contains never runs against a null value.
            Expression<Func<T, bool>> newWhereClause = TruePredicate<T>();
            newWhereClause = newWhereClause.AddNotNullToFilter(filter, parameterExpression, propertyOrField);

            if (matchType == IdFilter.FilterMatchType.DoesNotEqual)
            {
                UnaryExpression notContainsExpression = Expression.Not(containsExpression);
                // The order is ((not-null AND NOT contains) OR is-null). Example: excluding ids
                // {5} on a nullable field keeps 7 and null but drops 5.
                newWhereClause = AddConditionalToPredicate(Expression.Lambda<Func<T, bool>>(notContainsExpression,
                        parameterExpression), newWhereClause,
                    false);
                // Records with no value set should also be included
                newWhereClause = AddNullToFilter(newWhereClause, parameterExpression, propertyOrField, true);
            }
            else
            {
                newWhereClause =
                    AddConditionalToPredicate(
                        Expression.Lambda<Func<T, bool>>(containsExpression, parameterExpression),
                        newWhereClause, false);
            }

            return AddConditionalToPredicate(runningWhereClause, newWhereClause, false);
        }

        #endregion

        #region NullableIdsFilter

        /// <summary>
        ///     Converts the IdsFilter object's set value and field name to a Where clause
        ///     condition, then adds it to the runningWhereClause parameter object
        /// </summary>
        /// <typeparam name="T">The type of object being retrieved from the database</typeparam>
        /// <param name="runningWhereClause">
        ///     expression parameter object to add a
        ///     Where clause to
        /// </param>
        /// <param name="filter">
        ///     IdsFilter object containing the Ids and match types for
        ///     the fieldName parameter field
        /// </param>
        /// <param name="fieldName">The field name of the ID field to filter on</param>
        /// <returns>
        ///     The runningWhereClause parameter object with the IdsFilter condition
        ///     added
        /// </returns>
        /// <param name="parameterExpression">The parameter of the lambda being built</param>
        /// <param name="propertyOrField">The member expression of the ID field</param>
        private static Expression<Func<T, bool>> NullableIdsFilter<T>(this Expression<Func<T, bool>> runningWhereClause,
            IdsFilter filter, ParameterExpression parameterExpression, MemberExpression propertyOrField,
            string fieldName)
        {
            // Only Equals and DoesNotEqual entries that carry a value go into the Contains lists.
            // Entries without a value are handled by the IsNull and IsNotNull conversion below.
            // Duplicates are removed with Distinct.
            List<long?> idsToFind = filter.Filters
                .Where(
                    f =>
                        f.IsValueSet && f.MatchType == IdFilter.FilterMatchType.Equals &&
                        f.Value.HasValue)
                .Select(s => s.Value)
                .Distinct()
                .ToList();
            List<long?> doNotFindIds = filter.Filters
                .Where(
                    f =>
                        f.IsValueSet && f.MatchType == IdFilter.FilterMatchType.DoesNotEqual &&
                        f.Value.HasValue)
                .Select(s => s.Value)
                .Distinct()
                .ToList();

            // Fix up the filter so it doesn't have a non-null, blank value when doing IsNull or IsNotNull compares
            foreach (IdFilter idFilter in filter.Filters)
            {
                if (idFilter.IsValueSet && idFilter.MatchType == IdFilter.FilterMatchType.Equals &&
                    !idFilter.Value.HasValue)
                {
                    idFilter.MatchType = IdFilter.FilterMatchType.IsNull;
                }

                if (idFilter.IsValueSet && idFilter.MatchType == IdFilter.FilterMatchType.DoesNotEqual &&
                    !idFilter.Value.HasValue)
                {
                    idFilter.MatchType = IdFilter.FilterMatchType.IsNotNull;
                }
            }

            // IsNull and IsNotNull entries are combined into at most one AND and one OR term each.
            // How many such entries there are, and in what order they come, does not change the
            // result.
            bool hasIsNull = filter.Filters.Any(
                f => f.IsValueSet && !f.IsOrConditional && IdFilter.FilterMatchType.IsNull == f.MatchType);
            bool hasOrIsNull = filter.Filters.Any(
                f => f.IsValueSet && f.IsOrConditional && IdFilter.FilterMatchType.IsNull == f.MatchType);
            bool hasIsNotNull = filter.Filters.Any(
                f => f.IsValueSet && !f.IsOrConditional && IdFilter.FilterMatchType.IsNotNull == f.MatchType);
            bool hasOrIsNotNull = filter.Filters.Any(
                f => f.IsValueSet && f.IsOrConditional && IdFilter.FilterMatchType.IsNotNull == f.MatchType);

            Expression<Func<T, bool>> newWhereClause = TruePredicate<T>();

            // Each branch adds its own sub-clause with AND, because Contains always passes false.
            // The joins happen in the fixed order: include list, exclude list, null, OR-null,
            // not-null, OR-not-null. The OR terms therefore wrap everything built before them.
            if (idsToFind.Any())
            {
                newWhereClause = newWhereClause.Contains(filter, parameterExpression, propertyOrField, idsToFind,
                    fieldName);
            }

            if (doNotFindIds.Any())
            {
                newWhereClause = newWhereClause.Contains(filter, parameterExpression, propertyOrField, doNotFindIds,
                    fieldName, IdFilter.FilterMatchType.DoesNotEqual);
            }

            if (hasIsNull)
            {
                newWhereClause = newWhereClause.AddNullToFilter(parameterExpression, propertyOrField);
            }

            if (hasOrIsNull)
            {
                newWhereClause = newWhereClause.AddNullToFilter(parameterExpression, propertyOrField, true);
            }

            if (hasIsNotNull)
            {
                newWhereClause = newWhereClause.AddNotNullToFilter(parameterExpression, propertyOrField, false);
            }

            if (hasOrIsNotNull)
            {
                newWhereClause = newWhereClause.AddNotNullToFilter(parameterExpression, propertyOrField, true);
            }

            // All ID entries are built into one grouped clause first. Only that group uses the
            // IdsFilter's own OR flag when joined to the caller's clause.
            runningWhereClause = AddConditionalToPredicate(runningWhereClause, newWhereClause, filter.IsOrConditional);

            return runningWhereClause;
        }

        #endregion

        #region NonNullableIdsFilter

        /// <summary>
        /// Entries with no value are skipped entirely here. IsNull and IsNotNull have no meaning
        /// for a non-nullable field.
        /// </summary>
        private static Expression<Func<T, bool>> NonNullableIdsFilter<T>(
            this Expression<Func<T, bool>> runningWhereClause, IdsFilter filter, ParameterExpression parameterExpression,
            MemberExpression propertyOrField, string fieldName)
        {
            MethodInfo containsMethod = null;
            MethodCallExpression containsExpression = null;
            UnaryExpression notContainsExpression = null;

            // Get the IDsToFind and IdsToNotFind members
            List<long> idsToFind = filter.Filters
                .Where(
                    f =>
                        f.IsValueSet && f.Value != null &&
                        f.MatchType == IdFilter.FilterMatchType.Equals)
                .Select(s => s.Value.Value)
                .Distinct()
                .ToList();

            List<long> idsToNotFind = filter.Filters
                .Where(
                    f =>
                        f.IsValueSet && f.Value != null &&
                        f.MatchType == IdFilter.FilterMatchType.DoesNotEqual)
                .Select(s => s.Value.Value)
                .Distinct()
                .ToList();

            // We can't just do ids.Contains(p.ID), because ids is a list of longs, but the Converter/called type is an int
            // We need to convert the longs to ints, then build a call to the method using the newly converted list
            List<int> convertedIds = new List<int>();
            List<int> convertedNotIds = new List<int>();
            // For int fields the ids are narrowed with an unchecked cast, so values outside the
            // int range wrap. Any other field type uses List<long>.Contains, which needs a long
            // field.
            if (propertyOrField.Type == typeof(int))
            {
                containsMethod = convertedIds.GetType().GetMethod("Contains");

                if (containsMethod == null)
                {
                    throw new Exception("Could not find ID 'Contains' method.");
                }

                convertedIds = idsToFind.ConvertAll(id => (int)id);
                convertedNotIds = idsToNotFind.ConvertAll(id => (int)id);
                containsExpression =
                    Expression.Call(Expression.Constant(convertedIds), containsMethod,
                        Expression.Property(parameterExpression, fieldName));
                notContainsExpression =
                    Expression.Not(Expression.Call(Expression.Constant(convertedNotIds), containsMethod,
                        Expression.Property(parameterExpression, fieldName)));
            }
            else
            {
                containsMethod = idsToFind.GetType().GetMethod("Contains");

                if (containsMethod == null)
                {
                    throw new Exception("Could not find ID 'Contains' method.");
                }

                containsExpression =
                    Expression.Call(Expression.Constant(idsToFind), containsMethod,
                        Expression.Property(parameterExpression, fieldName));
                notContainsExpression =
                    Expression.Not(Expression.Call(Expression.Constant(idsToNotFind), containsMethod,
                        Expression.Property(parameterExpression, fieldName)));
            }

            Expression<Func<T, bool>> newWhereClause = TruePredicate<T>();

            // Both Contains calls are always built, even when a list is empty. They are only added
            // to the clause when that list has ids, because Contains on an empty list would match
            // nothing.
            if (idsToFind.Any() || convertedIds.Any())
            {
                newWhereClause = AddConditionalToPredicate(
                    Expression.Lambda<Func<T, bool>>(containsExpression, parameterExpression),
                    newWhereClause, false);
            }

            if (idsToNotFind.Any() || convertedNotIds.Any())
            {
                newWhereClause = AddConditionalToPredicate(
                    Expression.Lambda<Func<T, bool>>(notContainsExpression, parameterExpression),
                    newWhereClause, false);
            }

            return AddConditionalToPredicate(runningWhereClause, newWhereClause, filter.IsOrConditional);
        }

        #endregion
        #endregion

        /// <summary>
        ///     Converts the DateRangeFilter object's set value into a Where clause, and adds it
        ///     to the runningWherClause parameter object
        /// </summary>
        /// <typeparam name="T">The type of object being retrieved from the database</typeparam>
        /// <param name="runningWhereClause">The where clause expression object we're adding to</param>
        /// <param name="filter">Date Range filter</param>
        /// <param name="fieldName">The field name of the date field to filter on</param>
        public static Expression<Func<T, bool>> Filter<T>(this Expression<Func<T, bool>> runningWhereClause,
            DateRangeFilter filter, string fieldName)
        {
            if (filter == null || !filter.IsValueSet)
            {
                return runningWhereClause;
            }

            // Get the basic linq expression to get the value of the field to filter by
            ParameterExpression parameterExpression = Expression.Parameter(typeof(T));
            MemberExpression propertyOrField = Expression.PropertyOrField(parameterExpression, fieldName);
            // Both bounds are inclusive, and both are converted to the field's type. The
            // lower-bound test is joined first with AND. Example: with a range from the 1st to the
            // 3rd, rows dated on the 1st or the 3rd both match.
            UnaryExpression filterStartValue =
                Expression.Convert(Expression.Constant(filter.StartValue), propertyOrField.Type);
            UnaryExpression filterEndValue =
                Expression.Convert(Expression.Constant(filter.EndValue), propertyOrField.Type);

            // We need to do this because we can't do parameterExpression.IsBetween
            BinaryExpression expressionGreaterThanFilterMin =
                Expression.GreaterThanOrEqual(propertyOrField, filterStartValue);
            BinaryExpression expressionLessThanFilterMax =
                Expression.LessThanOrEqual(propertyOrField, filterEndValue);

            Expression<Func<T, bool>> newExpression =
                AddConditionalToPredicate(Expression.Lambda<Func<T, bool>>(expressionLessThanFilterMax, parameterExpression),
                    Expression.Lambda<Func<T, bool>>(expressionGreaterThanFilterMin, parameterExpression), false);

            // Setup the where clause
            return AddConditionalToPredicate(runningWhereClause, newExpression, filter.IsOrConditional);
        }

        /// <summary>
        /// This joins an existing predicate. It follows the AddConditionalToPredicate rules, so a p
        /// =&gt; true predicate is ignored.
        /// </summary>
        public static Expression<Func<T, bool>> Filter<T>(this Expression<Func<T, bool>> runningWhereClause,
            Expression<Func<T, bool>> predicate, bool isOrClause)
        {
            return AddConditionalToPredicate(runningWhereClause, predicate, isOrClause);
        }

        /// <summary>
        ///     Converts the StringFilter object's value + match type into a Where clause,
        ///     and adds it to the runningWhereClause parameter object
        /// </summary>
        /// <typeparam name="T">The stored type of the object whose property we are searching.</typeparam>
        /// <param name="runningWhereClause">The where expression we are adding to</param>
        /// <param name="filter">The filter for finding an object's property</param>
        /// <param name="containsPredicate">
        ///     The predicate/filter we use for match types whose condition
        ///     is "Contains" (FilterMatchType.EndsWith/BeginsWith/Contains)
        /// </param>
        /// <param name="doesNotContainPredicate">
        ///     The predicate/filter we use for match types whose condition
        ///     is the converse of "Contains" (DoesNotEqual/DoesNotContain)
        /// </param>
        public static Expression<Func<T, bool>> FilterIdByString<T>(
            this Expression<Func<T, bool>> runningWhereClause, StringFilter filter,
            Expression<Func<T, bool>> containsPredicate, Expression<Func<T, bool>> doesNotContainPredicate)
        {
            // DoesNotContain and DoesNotEqual both use the negative predicate. Every other match
            // type, NotSet included, uses the positive one. Filter values are not checked here.
            if (filter.MatchType == StringFilter.FilterMatchType.DoesNotContain ||
                filter.MatchType == StringFilter.FilterMatchType.DoesNotEqual)
            {
                return AddConditionalToPredicate(runningWhereClause, doesNotContainPredicate, filter.IsOrConditional);
            }

            return AddConditionalToPredicate(runningWhereClause, containsPredicate, filter.IsOrConditional);
        }

        public static Expression<Func<T, bool>> Filter<T>(this Expression<Func<T, bool>> runningWhereClause,
            IdFilter filter, Expression<Func<T, bool>> containsPredicate, Expression<Func<T, bool>> doesNotContainPredicate)
        {
            // Every match type other than DoesNotEqual, IsNull and IsNotNull included, uses
            // containsPredicate.
            if (filter.MatchType == IdFilter.FilterMatchType.DoesNotEqual)
            {
                return AddConditionalToPredicate(runningWhereClause, doesNotContainPredicate, filter.IsOrConditional);
            }

            return AddConditionalToPredicate(runningWhereClause, containsPredicate, filter.IsOrConditional);
        }


        /// <summary>
        ///     Converts the DoublesFilter object's set value into a Where clause, and adds it
        ///     to the runningWherClause parameter object
        /// </summary>
        /// <typeparam name="T">The type of object being retrieved from the database</typeparam>
        /// <param name="runningWhereClause">The where clause expression object we're adding to</param>
        /// <param name="filter">Double list filter</param>
        /// <param name="fieldName">The field name of the double field to filter on</param>
        public static Expression<Func<T, bool>> Filter<T>(this Expression<Func<T, bool>> runningWhereClause,
            DoublesFilter filter, string fieldName)
        {
            if (filter == null || !filter.IsValueSet)
            {
                return runningWhereClause;
            }

            // Add the double filters
            foreach (DoubleFilter doubleFilter in filter.Filters)
            {
                runningWhereClause = Filter(runningWhereClause, doubleFilter, fieldName);
            }

            return runningWhereClause;
        }

        #region Double Filter

        /// <summary>
        ///     Converts the DoubleFilter object's value + match type into a Where clause, and
        ///     adds it to the runningWhereClause parameter object
        /// </summary>
        /// <typeparam name="T">The type of object being retrieved from the database</typeparam>
        /// <param name="runningWhereClause">The where clause expression object we're adding to</param>
        /// <param name="filter">
        ///     The filter object (containing the double value and match type)
        ///     corresponding to the field to add a filter to
        /// </param>
        /// <param name="fieldName">The name of the field to add the filter to</param>
        /// <returns>The where expression created by this function</returns>
        public static Expression<Func<T, bool>> Filter<T>(this Expression<Func<T, bool>> runningWhereClause,
            DoubleFilter filter, string fieldName)
        {
            // A filter without a match type adds nothing. When the value is set but holds no
            // number, filter.Value.Value below throws.
            if (filter == null || !filter.IsValueSet || filter.MatchType == NumberFilterBase.FilterMatchType.NotSet)
            {
                return runningWhereClause;
            }

            // Get the basic linq expression to get the value of the field to filter by
            // p => db.p.fieldName.filter.MatchType filter.Value
            ParameterExpression parameterExpression = Expression.Parameter(typeof(T));
            MemberExpression propertyOrField = Expression.PropertyOrField(parameterExpression, fieldName);
            // The double constant is converted to the member type, so an int or decimal field can
            // be compared with it. The conversion can lose precision, as with an unchecked cast.
            UnaryExpression filterValue = Expression.Convert(Expression.Constant(filter.Value.Value), propertyOrField.Type);

            // Switch on the match type
            switch (filter.MatchType)
            {
                case NumberFilterBase.FilterMatchType.DoesNotEqual:
                    BinaryExpression doesNotEqualExpression = Expression.NotEqual(propertyOrField, filterValue);
                    return AddConditionalToPredicate(runningWhereClause,
                        Expression.Lambda<Func<T, bool>>(doesNotEqualExpression, parameterExpression),
                        filter.IsOrConditional);

                case NumberFilterBase.FilterMatchType.IsGreaterThan:
                    BinaryExpression greaterThanExpression = Expression.GreaterThan(propertyOrField, filterValue);
                    return AddConditionalToPredicate(runningWhereClause,
                        Expression.Lambda<Func<T, bool>>(greaterThanExpression, parameterExpression),
                        filter.IsOrConditional);

                case NumberFilterBase.FilterMatchType.IsGreaterThanOrEqualTo:
                    BinaryExpression greaterThanOrEqualToExpression =
                        Expression.GreaterThanOrEqual(propertyOrField, filterValue);
                    return AddConditionalToPredicate(runningWhereClause,
                        Expression.Lambda<Func<T, bool>>(greaterThanOrEqualToExpression, parameterExpression),
                        filter.IsOrConditional);

                case NumberFilterBase.FilterMatchType.IsLessThan:
                    BinaryExpression lessThanExpression = Expression.LessThan(propertyOrField, filterValue);
                    return AddConditionalToPredicate(runningWhereClause,
                        Expression.Lambda<Func<T, bool>>(lessThanExpression, parameterExpression),
                        filter.IsOrConditional);

                case NumberFilterBase.FilterMatchType.IsLessThanOrEqualTo:
                    BinaryExpression lessThanOrEqualToExpression =
                        Expression.LessThanOrEqual(propertyOrField, filterValue);
                    return AddConditionalToPredicate(runningWhereClause,
                        Expression.Lambda<Func<T, bool>>(lessThanOrEqualToExpression, parameterExpression),
                        filter.IsOrConditional);

                default: // NumberFilter.FilterMatchType.Equals:
                    BinaryExpression equalExpression = Expression.Equal(propertyOrField, filterValue);
                    return AddConditionalToPredicate(runningWhereClause,
                        Expression.Lambda<Func<T, bool>>(equalExpression, parameterExpression),
                        filter.IsOrConditional);
            }
        }

        #endregion Double Filter

        #region Int Filter

        /// <summary>
        ///     Converts the IntFilter object's value + match type into a Where clause, and
        ///     adds it to the runningWhereClause parameter object
        /// </summary>
        /// <typeparam name="T">The type of object being retrieved from the database</typeparam>
        /// <param name="runningWhereClause">The where clause expression object we're adding to</param>
        /// <param name="filter">
        ///     The filter object (containing the int value and match type)
        ///     corresponding to the field to add a filter to
        /// </param>
        /// <param name="fieldName">The name of the field to add the filter to</param>
        /// <returns>The where expression created by this function</returns>
        public static Expression<Func<T, bool>> Filter<T>(this Expression<Func<T, bool>> runningWhereClause,
            IntFilter filter, string fieldName)
        {
            if (filter == null || !filter.IsValueSet || filter.MatchType == NumberFilterBase.FilterMatchType.NotSet)
            {
                return runningWhereClause;
            }

            // Get the basic linq expression to get the value of the field to filter by
            // p => db.p.fieldValue
            ParameterExpression parameterExpression = Expression.Parameter(typeof(T));
            MemberExpression propertyOrField = Expression.PropertyOrField(parameterExpression, fieldName);
            UnaryExpression filterValue = Expression.Convert(Expression.Constant(filter.Value.Value), propertyOrField.Type);

            // Switch on the match type
            switch (filter.MatchType)
            {
                case NumberFilterBase.FilterMatchType.DoesNotEqual:
                    BinaryExpression doesNotEqualExpression =
                        Expression.NotEqual(propertyOrField, filterValue);
                    return AddConditionalToPredicate(runningWhereClause,
                        Expression.Lambda<Func<T, bool>>(doesNotEqualExpression,
                            parameterExpression), filter.IsOrConditional);

                case NumberFilterBase.FilterMatchType.IsGreaterThan:
                    BinaryExpression greaterThanExpression =
                        Expression.GreaterThan(propertyOrField, filterValue);
                    return AddConditionalToPredicate(runningWhereClause,
                        Expression.Lambda<Func<T, bool>>(greaterThanExpression,
                            parameterExpression), filter.IsOrConditional);

                case NumberFilterBase.FilterMatchType.IsGreaterThanOrEqualTo:
                    BinaryExpression greaterThanOrEqualToExpression =
                        Expression.GreaterThanOrEqual(propertyOrField, filterValue);
                    return AddConditionalToPredicate(runningWhereClause,
                        Expression.Lambda<Func<T, bool>>(greaterThanOrEqualToExpression,
                            parameterExpression), filter.IsOrConditional);

                case NumberFilterBase.FilterMatchType.IsLessThan:
                    BinaryExpression lessThanExpression = Expression.LessThan(propertyOrField, filterValue);
                    return AddConditionalToPredicate(runningWhereClause,
                        Expression.Lambda<Func<T, bool>>(lessThanExpression, parameterExpression),
                        filter.IsOrConditional);

                case NumberFilterBase.FilterMatchType.IsLessThanOrEqualTo:
                    BinaryExpression lessThanOrEqualToExpression =
                        Expression.LessThanOrEqual(propertyOrField, filterValue);
                    return AddConditionalToPredicate(runningWhereClause,
                        Expression.Lambda<Func<T, bool>>(lessThanOrEqualToExpression, parameterExpression),
                        filter.IsOrConditional);

                default: // NumberFilter.FilterMatchType.Equals:
                    BinaryExpression equalExpression = Expression.Equal(propertyOrField, filterValue);
                    return AddConditionalToPredicate(runningWhereClause,
                        Expression.Lambda<Func<T, bool>>(equalExpression, parameterExpression),
                        filter.IsOrConditional);
            }
        }

        #endregion Int Filter

        #region String Filter

        /// <summary>
        ///     Converts the StringsFilter object's set value into a Where clause, and adds it
        ///     to the runningWherClause parameter object
        /// </summary>
        /// <typeparam name="T">The type of object being retrieved from the database</typeparam>
        /// <param name="runningWhereClause">The where clause expression object we're adding to</param>
        /// <param name="filter">String list filter</param>
        /// <param name="fieldName">The field name of the string field to filter on</param>
        public static Expression<Func<T, bool>> Filter<T>(this Expression<Func<T, bool>> runningWhereClause,
            StringsFilter filter, string fieldName)
        {
            if (filter == null || !filter.IsValueSet)
            {
                return runningWhereClause;
            }

            // Add the string filters
            foreach (StringFilter stringFilter in filter.Filters)
            {
                runningWhereClause = Filter(runningWhereClause, stringFilter, fieldName);
            }

            return runningWhereClause;
        }

        /// <summary>
        ///     Converts the StringFilter object's set value into a Where clause, and adds it
        ///     to the runningWherClause parameter object
        /// </summary>
        /// <typeparam name="T">The type of object being retrieved from the database</typeparam>
        /// <param name="runningWhereClause">The where clause expression object we're adding to</param>
        /// <param name="filter">String filter</param>
        /// <param name="fieldName">The field name of the string field to filter on</param>
        public static Expression<Func<T, bool>> Filter<T>(this Expression<Func<T, bool>> runningWhereClause,
            StringFilter filter, string fieldName)
        {
            if (filter == null || !filter.IsValueSet || filter.MatchType == StringFilter.FilterMatchType.NotSet)
            {
                return runningWhereClause;
            }

            // Get the basic linq expression to get the value of the field to filter by
            ParameterExpression parameterExpression = Expression.Parameter(typeof(T));
            MemberExpression propertyOrField = Expression.PropertyOrField(parameterExpression, fieldName);
            // This constant is typed as the member type, so it only works for string members. The
            // string method calls below are looked up on string.
            ConstantExpression filterValue = Expression.Constant(filter.Value, propertyOrField.Type);
            // BeginsWith, Contains and EndsWith start from a not-null guard joined with AND. This
            // keeps the call on the member from running against null.
            Expression<Func<T, bool>> queryFilter =
                TruePredicate<T>().AddNotNullToFilter(filter, parameterExpression, propertyOrField);

            switch (filter.MatchType)
            {
                case StringFilter.FilterMatchType.BeginsWith:
                    MethodCallExpression beginsWithExpression =
                        Expression.Call(propertyOrField, StringFilterBeginsWithMethod, filterValue);
                    queryFilter = AddConditionalToPredicate(queryFilter,
                        Expression.Lambda<Func<T, bool>>(beginsWithExpression,
                            parameterExpression), false);

                    return AddConditionalToPredicate(runningWhereClause, queryFilter, filter.IsOrConditional);

                case StringFilter.FilterMatchType.Contains:
                    MethodCallExpression containsExpression =
                        Expression.Call(propertyOrField, StringFilterContainsMethod, filterValue);
                    queryFilter = AddConditionalToPredicate(queryFilter,
                        Expression.Lambda<Func<T, bool>>(containsExpression,
                            parameterExpression), false);

                    return AddConditionalToPredicate(runningWhereClause, queryFilter, filter.IsOrConditional);

                case StringFilter.FilterMatchType.DoesNotContain:
                    // DoesNotContain builds (not-null AND NOT contains) OR is-null. Null values
                    // count as not containing the text.
                    BinaryExpression equalsNull =
                        Expression.Equal(propertyOrField, Expression.Constant(null, propertyOrField.Type));
                    UnaryExpression containsFilterExpressionDoesNotContain =
                        Expression.Not(Expression.Call(propertyOrField, StringFilterContainsMethod, filterValue));

                    queryFilter = AddConditionalToPredicate(queryFilter,
                        Expression.Lambda<Func<T, bool>>(containsFilterExpressionDoesNotContain,
                            parameterExpression), false);
                    queryFilter = AddConditionalToPredicate(queryFilter,
                        Expression.Lambda<Func<T, bool>>(equalsNull,
                            parameterExpression), true);

                    return AddConditionalToPredicate(runningWhereClause, queryFilter, filter.IsOrConditional);

                case StringFilter.FilterMatchType.DoesNotEqual:
                    // DoesNotEqual and Equals use an untyped constant and no null guard. Under
                    // ordinary equality, a null member is not equal to a non-null value, so null
                    // passes DoesNotEqual.
                    BinaryExpression notEqualsFilterExpression =
                        Expression.NotEqual(propertyOrField, Expression.Constant(filter.Value));

                    return AddConditionalToPredicate(runningWhereClause,
                        Expression.Lambda<Func<T, bool>>(notEqualsFilterExpression,
                            parameterExpression), filter.IsOrConditional);

                case StringFilter.FilterMatchType.EndsWith:
                    MethodCallExpression endsWithExpression =
                        Expression.Call(propertyOrField, StringFilterEndsWithMethod, filterValue);
                    queryFilter = AddConditionalToPredicate(queryFilter,
                        Expression.Lambda<Func<T, bool>>(endsWithExpression,
                            parameterExpression), false);

                    return AddConditionalToPredicate(runningWhereClause, queryFilter, filter.IsOrConditional);

                case StringFilter.FilterMatchType.IsNotNull:
                    return AddNotNullToFilter(runningWhereClause, filter, parameterExpression, propertyOrField);

                case StringFilter.FilterMatchType.IsNull:
                    BinaryExpression equalExpression =
                        Expression.Equal(propertyOrField, Expression.Constant(null, propertyOrField.Type));
                    return AddConditionalToPredicate(runningWhereClause,
                        Expression.Lambda<Func<T, bool>>(equalExpression, parameterExpression), filter.IsOrConditional);

                default: // StringFilter.FilterMatchType.Equals:
                    BinaryExpression equalsExpression =
                        Expression.Equal(propertyOrField, Expression.Constant(filter.Value));
                    return AddConditionalToPredicate(runningWhereClause,
                        Expression.Lambda<Func<T, bool>>(equalsExpression, parameterExpression), filter.IsOrConditional);
            }
        }

        #endregion String Filter

        /// <summary>
        ///     Returns true if the expression parameter object has been instantiated to anything
        ///     other than the basic true == true predicate.
        /// </summary>
        /// <typeparam name="T">The type of object being retrieved from the database</typeparam>
        /// <param name="whereClause">The where clause expression to check</param>
        public static bool IsSet<T>(this Expression<Func<T, bool>> whereClause)
        {
            // The comparison uses the expression text. Any clause that prints as "p => true"
            // counts as unset, even if it was built separately. A clause whose parameter has a
            // different name or prints differently counts as set, even if it is logically always
            // true.
            return whereClause.ToString() != TruePredicate<T>().ToString();
        }

        private static bool IsSql<T>(this Expression<Func<T, bool>> whereClause)
        {
            // This is true only when the lambda's text starts with "select", ignoring case. When
            // it is true, every null and not-null helper leaves the running clause unchanged.
            return whereClause.ToString().ToLower().StartsWith("select");
        }

        /// <summary>
        ///     Adds the whereClause parameter object to the runningWhereClause parameter object
        /// </summary>
        /// <typeparam name="T">The type of object being retrieved from the database</typeparam>
        /// <param name="runningWhereClause">The running where clause to add a new where clause parameter object to</param>
        /// <param name="whereClause">
        ///     The new where clause parameter to add to the runningWhereClause
        ///     parameter object
        /// </param>
        /// <param name="isOrConditional">
        ///     True or false to indicate whether we should add to the existing query
        ///     with the OR conditional, or the AND conditional (Or/And)
        /// </param>
        public static Expression<Func<T, bool>> AddConditionalToPredicate<T>(this Expression<Func<T, bool>> runningWhereClause,
            Expression<Func<T, bool>> whereClause, bool isOrConditional)
        {
            // If the new expression isn't set, we don't need to add it.
            if (!whereClause.IsSet())
            {
                return runningWhereClause;
            }

            // If the running where clause hasn't been set, we don't need to join the new expression to it - just return
            // the new expression.
            if (!runningWhereClause.IsSet())
            {
                return whereClause;
            }

            // If the "IsOrConditional" flag is set, build an "OR" clause.
            if (isOrConditional)
            {
                // The running clause and the new clause each have their own ParameterExpression.
                // The running body is rewritten to use the new clause's parameter, so the combined
                // lambda has exactly one parameter. Without this, compiling or translating the
                // body would fail on an unbound parameter.
                return
                    Expression.Lambda<Func<T, bool>>(
                        Expression.OrElse(
                            new SwapVisitor(runningWhereClause.Parameters[0], whereClause.Parameters[0])
                                .Visit(runningWhereClause.Body),
                            whereClause.Body),
                            whereClause.Parameters);
            }

            // Build an "AND" clause.
            return
                Expression.Lambda<Func<T, bool>>(
                    Expression.AndAlso(
                        new SwapVisitor(runningWhereClause.Parameters[0], whereClause.Parameters[0])
                            .Visit(runningWhereClause.Body),
                        whereClause.Body),
                        whereClause.Parameters);
        }

        /// <summary>
        ///     Class to swap the parameter input of the new expression to the running
        ///     where clause (so the parameters are the same)
        /// </summary>
        private class SwapVisitor : ExpressionVisitor
        {
            private readonly Expression _from;
            private readonly Expression _to;

            public SwapVisitor(Expression from, Expression to)
            {
                _from = from;
                _to = to;
            }

            public override Expression Visit(Expression node)
            {
                // Parameters are matched by reference, not by name or type. Only the exact
                // ParameterExpression instance passed as the "from" argument is replaced.
                return node == _from ? _to : base.Visit(node);
            }
        }
    }
}
