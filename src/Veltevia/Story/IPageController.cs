/*
 * Paging contract: navigation by direction, home or index, events carrying page and index around
 * activation, bool events for neighbours, and a settable list of page paths.
 */
using System;
using System.Collections.Generic;

namespace Veltevia.Story
{
    public interface IPageController
    {
        event Action<IPage, int> PageActivated;
        event Action<IPage, int> PageDeactivating;

        event Action<bool> HasNext;
        event Action<bool> HasPrevious;

        int PageCount { get; }
        int CurrentPageIndex { get; }

        void GotoNextPage();
        void GotoPrevPage();
        void GotoHomePage();
        void GotoPage(int pageIndex);

        void SetPagePathList(List<string> pathList);
    }
}
