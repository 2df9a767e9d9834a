/*
 * Stand-in for contour2D of the native contour library micapsBaseA.dll, which this project
 * cannot have. Built with gcc -shared -fPIC into libmicapsBaseA.so, which Mono loads for
 * IsoLine's DllImport. It traces the isolines of a grid by marching squares and joins the
 * cell segments into polylines.
 *
 * grid: isiz columns x jsiz rows, row after row; cells touching undef are left out.
 * Returned buffer: [0] = N = 2 + L + 9 + isiz*jsiz, [1] unused, then L values: for each
 * polyline n, level, x1, y1, ..., xn, yn (x = x0 + i*dx, y = y0 + j*dy in grid units),
 * then 9 + isiz*jsiz unused values. It stays valid until the next call.
 */
#include <stdlib.h>
#include <string.h>

static float *out = NULL;
static int outLen = 0, outCap = 0;

static void put(float v)
{
    if (outLen == outCap) {
        outCap = outCap ? outCap * 2 : 4096;
        out = (float *)realloc(out, outCap * sizeof(float));
    }
    out[outLen++] = v;
}

/* one segment of a level: the two cell edges it joins and their crossing points */
typedef struct { int e[2]; float x[2], y[2]; int used; } Seg;

static float G(const float *g, int isiz, int i, int j) { return g[j * isiz + i]; }

/* crossing of level on the edge from (i1,j1) to (i2,j2); edge id shared by both cells */
static void cross(const float *g, int isiz, int i1, int j1, int i2, int j2, float lv, int *id, float *x, float *y)
{
    float a = G(g, isiz, i1, j1), b = G(g, isiz, i2, j2);
    float t = (b == a) ? 0.5f : (lv - a) / (b - a);
    *x = i1 + t * (i2 - i1);
    *y = j1 + t * (j2 - j1);
    *id = (i1 == i2) ? 2 * (j1 * isiz + i1) + 1 : 2 * (j1 * isiz + i1);
}

float *contour2D(float *grid, float undef, int isiz, int jsiz, int mode, float startv, float endv,
                 float interval, float *levels, int nlevels, float x0, float y0, float dx, float dy)
{
    int ncell = (isiz - 1) * (jsiz - 1), nedge = 2 * isiz * jsiz;
    Seg *seg = (Seg *)malloc(sizeof(Seg) * (ncell > 0 ? ncell * 2 : 1));
    int *edgeSeg = (int *)malloc(sizeof(int) * 2 * (nedge > 0 ? nedge : 1));
    float *px = (float *)malloc(sizeof(float) * (ncell * 4 + 4) * 2), *py = px + ncell * 4 + 4;
    int l, i, j, k;
    outLen = 0;
    put(0);
    put(0);
    for (l = 0; l < nlevels; l++) {
        float lv = levels[l];
        int nseg = 0;
        for (k = 0; k < 2 * nedge; k++)
            edgeSeg[k] = -1;
        for (j = 0; j + 1 < jsiz; j++) {
            for (i = 0; i + 1 < isiz; i++) {
                float v00 = G(grid, isiz, i, j), v10 = G(grid, isiz, i + 1, j);
                float v11 = G(grid, isiz, i + 1, j + 1), v01 = G(grid, isiz, i, j + 1);
                int c, n = 0, ids[4];
                float xs[4], ys[4];
                if (v00 == undef || v10 == undef || v11 == undef || v01 == undef)
                    continue;
                c = (v00 >= lv) | (v10 >= lv) << 1 | (v11 >= lv) << 2 | (v01 >= lv) << 3;
                if (c == 0 || c == 15)
                    continue;
                /* crossings in order bottom, right, top, left */
                if ((v00 >= lv) != (v10 >= lv)) { cross(grid, isiz, i, j, i + 1, j, lv, &ids[n], &xs[n], &ys[n]); n++; }
                if ((v10 >= lv) != (v11 >= lv)) { cross(grid, isiz, i + 1, j, i + 1, j + 1, lv, &ids[n], &xs[n], &ys[n]); n++; }
                if ((v01 >= lv) != (v11 >= lv)) { cross(grid, isiz, i, j + 1, i + 1, j + 1, lv, &ids[n], &xs[n], &ys[n]); n++; }
                if ((v00 >= lv) != (v01 >= lv)) { cross(grid, isiz, i, j, i, j + 1, lv, &ids[n], &xs[n], &ys[n]); n++; }
                for (k = 0; k + 1 < n; k += 2) {
                    int a = k, b = k + 1;
                    if (n == 4) {
                        /* saddle: the centre value tells which corners join */
                        int centreHigh = (v00 + v10 + v11 + v01) / 4 >= lv;
                        int bottomLeftHigh = v00 >= lv;
                        if (centreHigh != bottomLeftHigh) { a = k ? 2 : 0; b = k ? 1 : 3; }
                        else { a = k ? 2 : 0; b = k ? 3 : 1; }
                    }
                    seg[nseg].e[0] = ids[a]; seg[nseg].x[0] = xs[a]; seg[nseg].y[0] = ys[a];
                    seg[nseg].e[1] = ids[b]; seg[nseg].x[1] = xs[b]; seg[nseg].y[1] = ys[b];
                    seg[nseg].used = 0;
                    edgeSeg[2 * ids[a] + (edgeSeg[2 * ids[a]] >= 0)] = nseg;
                    edgeSeg[2 * ids[b] + (edgeSeg[2 * ids[b]] >= 0)] = nseg;
                    nseg++;
                }
            }
        }
        /* join the segments that share an edge into polylines */
        for (k = 0; k < nseg; k++) {
            int head = 2 * ncell + 2, tail = head + 1, dir, s, e;
            if (seg[k].used)
                continue;
            seg[k].used = 1;
            px[head] = seg[k].x[0]; py[head] = seg[k].y[0];
            px[tail] = seg[k].x[1]; py[tail] = seg[k].y[1];
            /* extend forward from end 1, then back from end 0 */
            for (dir = 1; dir >= 0; dir--) {
                e = seg[k].e[dir];
                for (;;) {
                    int side, next = -1;
                    for (side = 0; side < 2; side++) {
                        s = edgeSeg[2 * e + side];
                        if (s >= 0 && !seg[s].used) { next = s; break; }
                    }
                    if (next < 0)
                        break;
                    seg[next].used = 1;
                    side = seg[next].e[0] == e ? 1 : 0;
                    e = seg[next].e[side];
                    if (dir) { tail++; px[tail] = seg[next].x[side]; py[tail] = seg[next].y[side]; }
                    else { head--; px[head] = seg[next].x[side]; py[head] = seg[next].y[side]; }
                }
            }
            put((float)(tail - head + 1));
            put(lv);
            for (s = head; s <= tail; s++) {
                put(x0 + px[s] * dx);
                put(y0 + py[s] * dy);
            }
        }
    }
    for (k = 0; k < 9 + isiz * jsiz; k++)
        put(0);
    out[0] = (float)outLen;
    free(seg);
    free(edgeSeg);
    free(px);
    return out;
}
