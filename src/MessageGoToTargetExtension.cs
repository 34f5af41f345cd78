/*
 * Converts the strings "championship" and "tournament" into their MessageGoToTarget values,
 * rejecting every other input.
 */
using System;

public static class MessageGoToTargetExtension {
    internal static MessageGoToTarget FromString(string v) {
        switch (v) {
            case "championship":
                return MessageGoToTarget.Championship;
            case "tournament":
                return MessageGoToTarget.Tournament;
            default:
                // Matching is exact and case-sensitive, so "Tournament" or null also lands here
                // and throws.
                throw new ArgumentException("There is no case for message target: ("+v+")");
        }
    }
}
