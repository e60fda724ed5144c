/*
 * Logging sink for plain text and for request start, success and failure.
 */
using UnityEngine;


interface IGALogger
{
    void log(string data);
    void logStartRequest(string url);
    void logSuccessfulRequest(string url);
    void logFailedRequest(string url, string error);
}
