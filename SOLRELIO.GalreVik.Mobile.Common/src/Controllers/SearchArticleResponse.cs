/*
 * Defines the four outcomes an article search can return.
 */
using SOLRELIO.GalreVik.Mobile.Common.Models;

namespace SOLRELIO.GalreVik.Mobile.Common.Controllers;

public enum SearchArticleResponse { Ok, Cancel, NotFound, Navigate }
