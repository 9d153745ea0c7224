/*
 * Builds a UnityWebRequest for an AWS call; implementers supply its contents.
 */
using UnityEngine.Networking;
namespace Telrinia
{
public interface IAwsRequestGenerator
{
	UnityWebRequest CreateWebRequest();
}
}
