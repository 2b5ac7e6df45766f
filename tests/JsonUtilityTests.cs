/*
 * Checks that normalizing JSON sorts object keys at every depth, including objects inside arrays,
 * indents by two spaces, and throws Json.NET's reader error on cut-off input.
 */
using Newtonsoft.Json;
using Xunit;

public class JsonUtilityTests
{
    [Fact]
    public void NormalizeSortsKeysAtEveryDepthAndIndents()
    {
        string normalized = JsonUtility.NormalizeJsonString("{\"zeta\":1,\"alpha\":{\"y\":[{\"b\":2,\"a\":1}],\"x\":null}}");

        // Both sides use \n, so the check holds whichever newline the formatter writes.
        Assert.Equal(
            "{\n  \"alpha\": {\n    \"x\": null,\n    \"y\": [\n      {\n        \"a\": 1,\n        \"b\": 2\n      }\n    ]\n  },\n  \"zeta\": 1\n}",
            normalized.Replace("\r\n", "\n"));
    }

    [Fact]
    public void NormalizeThrowsOnInvalidJson()
    {
        Assert.Throws<JsonReaderException>(() => JsonUtility.NormalizeJsonString("{\"a\":"));
    }
}
