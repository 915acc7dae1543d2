// Stands in for the Facebook SDK's result types (Facebook.Unity.IResult and the kinds of answer
// FB's calls give back): what a call answered.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }

        bool Cancelled { get; }

        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public interface IAppRequestResult : IResult
    {
    }

    internal class Result : ILoginResult, IGraphResult, IShareResult
    {
        public Result(string error, IDictionary<string, object> answer, Texture2D texture)
        {
            Error = error;
            ResultDictionary = answer;
            Texture = texture;
        }

        public string Error { get; private set; }

        public bool Cancelled
        {
            // Cancelled is always false in this stub, unlike the Facebook SDK, which reports true
            // when the user cancelled the dialog or login.
            get { return false; }
        }

        public IDictionary<string, object> ResultDictionary { get; private set; }

        public Texture2D Texture { get; private set; }

        public string PostId
        {
            get { return ResultDictionary != null && ResultDictionary.ContainsKey("post_id") ? (string)ResultDictionary["post_id"] : null; }
        }
    }
}
