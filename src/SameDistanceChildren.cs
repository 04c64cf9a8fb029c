using System.Collections.Generic;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using Assets.Scripts.Visual;
using UnityEngine;

/// <summary>
/// Places the slot transforms on a circular arc once, in Awake. HandVisual reads the resulting
/// local positions and angles.
/// </summary>
public class SameDistanceChildren : MonoBehaviour
{
    [Header("Hand Arc Settings")]
    [Tooltip("The Radius of the hand arc, the more big the radius, the smoother the arc.")]
    /// <summary>
    /// The Radius of the hand arc, the more big the radius, the smoother the arc.
    /// </summary>
    public float ArcRadius = 400;

    [Tooltip("The size of the asset in the Hierarchy.")]
    /// <summary>
    /// The size of the asset in the Hierarchy.
    /// </summary>
    public float CardWidth = 128;
    public float CardHeight = 199;

    [Tooltip("The spacing between the assets in accordance of the arc of the hand. Between 0 and 1.")]
    /// <summary>
    /// The spacing between the assets in accordance of the arc of the hand.
    /// Between 0 and 1.
    /// </summary>
    public float CardSpacing = 0.2f;

    /// <summary>
    /// The angle offset that decides if the curve will be rounded on a certain part of the object.
    /// </summary>
    public AngleOffset AngleOffset = AngleOffset.S;

    public float XOffset = 70;
    public float YOffset = 2;


    public Transform[] Children;

    private void Awake()
    {
        var coords = CalculateCoords(Children.Length, ArcRadius, CardWidth, CardHeight, CardSpacing, AngleOffset);
        var basePosition = Children[0].transform.position;
        // The z step is even between the first and last child, so slot i sits at base plus i times
        // the step. This needs at least two children.
        var distanceZ = (Children[Children.Length-1].transform.position.z - basePosition.z) / (Children.Length-1);


        for (var i = 0; i < Children.Length; i++)
        {
            // The arc is computed in pixel-like units and scaled down by 10 into world units.
            Children[i].transform.position = new Vector3(coords[i].X * 0.1f, coords[i].Y * 0.1f, basePosition.z + distanceZ * i);
            Children[i].transform.rotation = Quaternion.Euler(new Vector3(0,0,coords[i].Degree));
        }
    }

    private List<CardCoord> CalculateCoords(int numCards, float arcRadius, float cardWidth, float cardHeight, float cardSpacing, AngleOffset angleOffset)
    {
        // This is the angle in degrees between neighbouring cards. For example, width 128, spacing
        // 0.2 and radius 400 give atan(0.064), about 3.66°.
        float angleBetweenCards = Mathf.Rad2Deg * Mathf.Atan(cardWidth * cardSpacing / arcRadius);
        // Centres the fan on the compass angle. Card i sits at initialOffset + i × step, so the
        // middle card lands on angleOffset.
        var initialOffset = (int)angleOffset - 0.5f * angleBetweenCards * (numCards - 1);

        var coords = new List<CardCoord>();

        // Step 1
        int cardIndex;
        var minX = 99999f;
        var minY = 99999f;
        var maxX = -minX;
        var maxY = -minY;

        // X, Y, Degree
        for (cardIndex = 0; cardIndex < numCards; cardIndex++)
        {
            var currentAngle = initialOffset + angleBetweenCards * cardIndex;
            var angleInRadians = currentAngle * Mathf.Deg2Rad;
                
            var x = cardWidth / 2 + Mathf.Cos(angleInRadians) * arcRadius;
            var y = cardHeight / 2 + Mathf.Sin(angleInRadians) * arcRadius;

            minX = Mathf.Min(minX, x);
            minY = Mathf.Min(minY, y);
            maxX = Mathf.Max(maxX, x);
            maxY = Mathf.Max(maxY, y);
            // Subtracting 90 turns each card tangent to the arc, so a card at the 90° (top) point
            // stands upright.
            coords.Add(new CardCoord() { X = x, Y = y, Degree = currentAngle - 90});
        }


        // Step 2
        var sizes = MathHelper.GetRotatedDimensions(coords[0].Degree, cardWidth, cardHeight);
        var xOffset = 0f;
        var yOffset = 0f;

        if (angleOffset == AngleOffset.N)
        {
            xOffset = minX * -1;
            xOffset += (sizes[0] - cardWidth) /2;
            yOffset = minY * -1; 
        }
        else if (angleOffset == AngleOffset.S)
        {
            xOffset = minX * -1;
            xOffset += (sizes[0] - cardWidth) / 2;

            // This simplifies to -maxY, which pins the highest card at y 0.
            yOffset = (minY + (maxY - minY)) * -1;
        }
        else if (angleOffset == AngleOffset.W)
        {
            yOffset = minY * -1;
            yOffset += (sizes[1] - cardHeight) / 2;

            xOffset = minX * -1;
            xOffset += cardHeight - MathHelper.RotatePointInBox(0,0, (int)AngleOffset.W, cardWidth, cardHeight)[1];
        }
        else if (angleOffset == AngleOffset.E)
        {
            yOffset = minY * -1;
            yOffset += (sizes[1] - cardHeight) / 2;

            xOffset = arcRadius * -1;
            xOffset -= cardHeight - MathHelper.RotatePointInBox(0, 0, (int)AngleOffset.E, cardWidth, cardHeight)[1];
        }

        // Step 3
        foreach (var c in coords)
        {
            c.X += xOffset;
            c.X = Mathf.Round(c.X);
            // The whole row is shifted left by XOffset per child, so adding slots moves the fan
            // further left.
            c.X -= XOffset * Children.Length;
            c.Y += yOffset;
            c.Y = Mathf.Round(c.Y);
            c.Y += YOffset;

            c.Degree = Mathf.Round(c.Degree);
        }

        return coords;
    }
}
