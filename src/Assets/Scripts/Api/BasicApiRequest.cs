/*
 * Base of every request class: subclasses supply only Path, the method is always POST, and
 * GetParameter returns an empty dictionary when Parameter was never set.
 */
using System.Collections.Generic;

namespace Telrinia
{
    /// <summary>
    /// APIリクエスト基底クラス
    /// </summary>
    public abstract class BasicApiRequest : IApiRequest
    {
        public abstract string Path { get; }
        public Dictionary<string, object> Parameter { get; set; }

        public ApiRequestMethod Method => ApiRequestMethod.POST;

        private IApiRequest _apiRequestImplementation;

        public Dictionary<string, object> GetParameter()
        {
            return Parameter ?? new Dictionary<string, object>();
        }
    }
}
