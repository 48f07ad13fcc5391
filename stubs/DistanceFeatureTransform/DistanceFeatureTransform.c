/*
 * Stand-in for the native DistanceFeatureTransform library that Morpho.Morphology calls
 * (the original `DistanceFeatureTransform.dll` is not part of this project).
 * Only the entry points Morphology uses: ComputeFTD, GetBandLenght, GetBand.
 *
 * ComputeFTD: for every pixel of a width x height row-major image, the exact Euclidean
 * distance to the nearest zero-valued pixel (dt) and that pixel's index x + y * width (ft),
 * by a separable lower-envelope pass per column, then per row.
 * The band is the list of zero pixels with a non-zero 4-neighbour.
 * The arrays belong to the library and stay valid until the next ComputeFTD.
 */
#include <stdlib.h>
#include <math.h>

static float *tabFT, *tabDT, *xBand, *yBand, *indexBand;
static int bandLength;

static void *grow(void *p, size_t n)
{
    return realloc(p, n > 0 ? n : 1);
}

void ComputeFTD(const float *img, float **ft, float **dt, int width, int height)
{
    int n = width * height, x, y, k, q;
    const double inf = 1e20;
    double *g = malloc(sizeof(double) * n);   /* squared distance along the column */
    int *row = malloc(sizeof(int) * n);       /* row of the nearest zero in the column */
    int *v = malloc(sizeof(int) * (width + 1));
    double *z = malloc(sizeof(double) * (width + 1));

    tabFT = grow(tabFT, sizeof(float) * n);
    tabDT = grow(tabDT, sizeof(float) * n);
    xBand = grow(xBand, sizeof(float) * n);
    yBand = grow(yBand, sizeof(float) * n);
    indexBand = grow(indexBand, sizeof(float) * n);

    /* Pass 1: nearest zero in each column, scanning down then up. */
    for (x = 0; x < width; x++) {
        int last = -1;
        for (y = 0; y < height; y++) {
            if (img[x + y * width] == 0) last = y;
            row[x + y * width] = last;
        }
        last = -1;
        for (y = height - 1; y >= 0; y--) {
            int i = x + y * width;
            if (img[i] == 0) last = y;
            if (last >= 0 && (row[i] < 0 || last - y < y - row[i])) row[i] = last;
            g[i] = row[i] < 0 ? inf : (double)(row[i] - y) * (row[i] - y);
        }
    }

    /* Pass 2: per row, the lower envelope of the parabolas (x - q)^2 + g(q). */
    for (y = 0; y < height; y++) {
        const double *f = g + y * width;
        k = -1;
        for (q = 0; q < width; q++) {
            double s = -inf;   /* where the new parabola starts to be the lowest */
            if (f[q] >= inf) continue;
            while (k >= 0) {
                s = ((f[q] + (double)q * q) - (f[v[k]] + (double)v[k] * v[k])) / (2.0 * (q - v[k]));
                if (s > z[k]) break;
                k--;
            }
            k++;
            v[k] = q;
            z[k] = s;
            z[k + 1] = inf;
        }
        for (x = 0, q = 0; x < width; x++) {
            int i = x + y * width;
            if (k < 0) { /* no zero pixel at all */
                tabDT[i] = 0;
                tabFT[i] = 0;
                continue;
            }
            while (z[q + 1] < x) q++;
            tabDT[i] = (float)sqrt((double)(x - v[q]) * (x - v[q]) + f[v[q]]);
            tabFT[i] = (float)(v[q] + row[v[q] + y * width] * width);
        }
    }
    /* The band: zero pixels with a non-zero 4-neighbour. */
    bandLength = 0;
    for (y = 0; y < height; y++)
        for (x = 0; x < width; x++) {
            int i = x + y * width;
            if (img[i] != 0) continue;
            if ((x > 0 && img[i - 1] != 0) || (x < width - 1 && img[i + 1] != 0) ||
                (y > 0 && img[i - width] != 0) || (y < height - 1 && img[i + width] != 0)) {
                xBand[bandLength] = (float)x;
                yBand[bandLength] = (float)y;
                indexBand[bandLength] = (float)i;
                bandLength++;
            }
        }

    free(g); free(row); free(v); free(z);
    *ft = tabFT;
    *dt = tabDT;
}

int GetBandLenght(void)
{
    return bandLength;
}

void GetBand(float **x, float **y, float **index)
{
    *x = xBand;
    *y = yBand;
    *index = indexBand;
}
