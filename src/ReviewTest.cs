/*
 * An empty behaviour that only inherits the attribute-loading base.
 */
using UnityEngine;
using ObdeNex.AttributeLoader;

public class ReviewTest : AttributeLoaderBaseBehaviour
{
}
