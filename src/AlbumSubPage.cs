/*
 * SubPage plus the id sent when requesting that tab's album data.
 */
using System;

public class AlbumSubPage : SubPage
{
    public int id;

    public AlbumSubPage(Type type, string title, int id) : base(type, title) {
        this.id = id;
    }
}
