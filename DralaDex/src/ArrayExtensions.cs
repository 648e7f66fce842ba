namespace DralaDex
{
    /// <summary>
    /// Extension methods on arrays: fill a vector, read and write one row of a matrix.
    /// </summary>
    public static class ArrayExtensions
    {
        public static void Populate<T>(this T[] arr, T value)
        {
            for (int i = 0; i < arr.Length; i++)
                arr[i] = value;
        }

        /// <summary>
        /// Copy of the row: the returned array is independent of the matrix.
        /// </summary>
        public static T[] GetRow<T>(this T[,] matrix, int row)
        {
            T[] ret = new T[matrix.GetLength(1)];
            for (int j = 0; j < ret.Length; j++)
                ret[j] = matrix[row, j];
            return ret;
        }

        public static void SetRow<T>(this T[,] matrix, int row, T[] values)
        {
            for (int j = 0; j < values.Length; j++)
                matrix[row, j] = values[j];
        }
    }
}
