// Stand-in for the DeepAI web service client: the service can't be had here. "text-generator" continues
// a text with its own non-empty lines in random order; "text2img" draws a one-colour PNG from the text.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace DeepAI
{
    public class StandardApiResponse
    {
        public string output;
        public string output_url;
    }

    public class DeepAI_API
    {
        /// <summary>
        /// The key is ignored, since no request leaves the process; the real client sends it with
        /// each call.
        /// </summary>
        public DeepAI_API(string apiKey)
        {
        }

        public StandardApiResponse callStandardApi(string model, object inputs)
        {
            string text = (string)inputs.GetType().GetProperty("text").GetValue(inputs);
            switch (model)
            {
                case "text-generator":
                    string[] lines = text.Split('\n').Where(l => l.Length > 0).OrderBy(_ => UnityEngine.Random.Range(0, int.MaxValue)).ToArray();
                    return new StandardApiResponse { output = text + string.Join("\n", lines) };
                case "text2img":
                    int hash = text.Aggregate(17, (h, c) => h * 31 + c);
                    Color colour = new Color((hash & 255) / 255f, ((hash >> 8) & 255) / 255f, ((hash >> 16) & 255) / 255f);
                    Texture2D image = new Texture2D(64, 64);
                    for (int i = 0; i < 64 * 64; i++)
                    {
                        image.SetPixel(i % 64, i / 64, colour);
                    }
                    string path = Path.Combine(Path.GetTempPath(), "deepai-standin", hash.ToString("x8") + ".png");
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllBytes(path, image.EncodeToPNG());
                    return new StandardApiResponse { output_url = new Uri(path).AbsoluteUri };
                default:
                    throw new ArgumentException("Unknown model: " + model);
            }
        }
    }
}
