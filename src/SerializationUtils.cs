/// <summary>
/// Stores string lists in PlayerPrefs as one "|"-joined string, e.g. "1|9|10".
/// </summary>
public class SerializationUtils {

    private const char SEPARATOR = '|';

    public static string SerializeSimple(string[] values) {
        return string.Join(SEPARATOR.ToString(), values);
    }

    /// <summary>
    /// An empty string gives an empty array, not an array with one empty item.
    /// </summary>
    public static string[] DeserializeSimpleStringArray(string serialized) {
        if (string.IsNullOrEmpty(serialized)) {
            return new string[0];
        }
        return serialized.Split(SEPARATOR);
    }
}
